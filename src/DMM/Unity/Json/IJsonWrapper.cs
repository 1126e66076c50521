namespace DMM.Unity.Json
{
    /// <summary>
    /// A parsed JSON value that the importer fills through WrapperFactory and that can write itself
    /// back as JSON.
    /// </summary>
    public interface IJsonWrapper
    {
        string ToJson();
        void ToJson(JsonWriter writer);
    }
}
