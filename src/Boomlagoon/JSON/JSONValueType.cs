/*
 * Names the six JSON value kinds: string, number, object, array, boolean, null.
 */
namespace Boomlagoon.JSON
{
    public enum JSONValueType
    {
        String,
        Number,
        Object,
        Array,
        Boolean,
        Null,
    }
}
