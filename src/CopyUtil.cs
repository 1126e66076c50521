/*
 * Deep-copies an object by serializing it to memory with DataContractSerializer and reading it
 * back, keeping shared and circular references intact; the runtime type must be serializable by
 * data contract.
 */
using System.IO;
using System.Runtime.Serialization;

public static class CopyUtil
{
	public static T DeepCopy<T>(T target)
	{
		DataContractSerializer b = new DataContractSerializer(target.GetType(), new DataContractSerializerSettings { MaxItemsInObjectGraph = int.MaxValue, IgnoreExtensionDataObject = false, PreserveObjectReferences = true });
		MemoryStream mem = new MemoryStream();

		try
		{
			b.WriteObject(mem, target);
			mem.Position = 0;
			return (T)b.ReadObject(mem);
		}
		finally
		{
			mem.Close();
		}
	}
}
