/*
 * Keeps a float as a double shifted by a random integer offset, which is redrawn on every set and
 * added back on read.
 */
using UnityEngine;

public class SFloat  {

	private double _Value;
	private int offset = 0;

	public SFloat (float value = 0)
	{
		this.Value = value;
	}

	public float Value {
		get { return (float)(_Value + offset); }
		set {
			offset = Random.Range(-123456, 123456);
			_Value = (double)value - offset;
		}
	}

	public override string ToString() {
		return string.Format ("{0}", Value);
	}
}
