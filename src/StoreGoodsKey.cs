/*
 * A serializable wrapper around a string key, with implicit conversions to and from string.
 */
using System;

[Serializable]
public class StoreGoodsKey
{
    public String Key;

    public static implicit operator StoreGoodsKey(string value)
    {
        return new StoreGoodsKey { Key = value };
    }

    public static implicit operator string(StoreGoodsKey value)
    {
        return value.Key;
    }
}
