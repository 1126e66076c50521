/*
 * Converter delegates from an input value to a target, typed publicly, untyped internally.
 */
namespace DMM.Unity.Json
{
    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);
    delegate object ImporterFunc(object input);
}
