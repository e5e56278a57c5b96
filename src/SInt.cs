/*
 * Keeps an int as its difference from a random offset that is redrawn on every set; the getter
 * adds the offset back.
 */
using UnityEngine;

public class SInt
{

    private int _Value;
    private int offset = 0;

    public SInt(int value = 0)
    {
        this.Value = value;
    }

    public int Value
    {
        get { return _Value + offset; }
        set
        {
            // With int arguments Random.Range excludes the upper bound, so the offset is in
            // -123456..123455.
            this.offset = Random.Range(-123456, 123456);
            _Value = value - offset;
        }
    }

    public override string ToString()
    {
        return string.Format("{0}", Value);
    }
}
