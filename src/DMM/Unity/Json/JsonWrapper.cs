/*
 * Delegate that produces an IJsonWrapper instance whenever a caller invokes it.
 */
using DMM.Unity.Json;

namespace DMM.Unity.Json
{
    public delegate IJsonWrapper WrapperFactory();
}
