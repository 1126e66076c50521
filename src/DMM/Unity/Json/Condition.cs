/*
 * States describing a position within JSON structure, such as array or object context.
 */
namespace DMM.Unity.Json
{
    enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
}
