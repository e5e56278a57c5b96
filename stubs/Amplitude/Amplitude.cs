// Stand-in for the Amplitude analytics plugin (global Amplitude class): each event is printed on one line.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public class Amplitude
{
    static Amplitude instance;

    public bool logging;

    public static Amplitude Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Amplitude();
            }
            return instance;
        }
    }

    /// <summary>
    /// Empty in this stub; the Amplitude plugin sets up its SDK with this key here and sends events
    /// to Amplitude, not to the log.
    /// </summary>
    public void init(string apiKey)
    {
    }

    public void logEvent(string evt)
    {
        Debug.Log("Amplitude: " + evt);
    }

    public void logEvent(string evt, IDictionary<string, object> properties)
    {
        var line = new StringBuilder("Amplitude: ").Append(evt);
        if (properties != null)
        {
            line.Append(" {");
            bool first = true;
            foreach (KeyValuePair<string, object> pair in properties)
            {
                if (!first)
                {
                    line.Append(", ");
                }
                first = false;
                line.Append(pair.Key).Append('=').Append(System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            }
            line.Append('}');
        }
        Debug.Log(line.ToString());
    }
}
