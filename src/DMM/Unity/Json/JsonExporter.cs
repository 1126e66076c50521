/*
 * Serializer delegate shapes writing a value to JsonWriter, typed publicly, untyped internally.
 */
namespace DMM.Unity.Json
{
    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);
    delegate void ExporterFunc(object obj, JsonWriter writer);
}
