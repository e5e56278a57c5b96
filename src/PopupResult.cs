/// <summary>
/// The button last pressed in a yes/no popup.
/// </summary>
public enum PopupResult
{
    Yes,
    No
}
