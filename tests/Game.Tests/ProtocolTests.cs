/*
 * Seals a JSON request with the client's crypt wrapper and opens it through the server's call.
 * This checks that both sides agree on the default essence key and that a different essence is
 * refused. The last test checks that a key length other than the 128-bit key size throws.
 */
using CalbeTia;
using CalbeTia.CommunicationProtocol;
using Xunit;

namespace Game.Tests
{
    public class ProtocolTests
    {
        /// <summary>
        /// Builds a client-side wrapper with a 128-bit key whose length is given as 16 bytes.
        /// </summary>
        static CryptWrapper Client(string essence)
        {
            // As FrameworkConfigure.InitializeProtocolBehaviour sets up every channel.
            var wrapper = new CryptWrapper(Crypt.KeySize.SIZE_128);
            wrapper.setKeyConfig(essence, 16, 8);
            return wrapper;
        }

        [Fact]
        public void RequestSealedByTheClientIsReadBackWithTheSameEssenceOnly()
        {
            using var harness = new Harness();
            var json = "{\"v\":\"release\"}";
            var data = Client(FrameworkConfigure.API_DEFAULT_ESSENCE_KEY).Encrypt(json, out var iv);

            // A bare call with empty strings is enough to try opening the data.
            var call = new GameServer.Call(harness.Server, "", "");
            // Open must succeed and recover exactly the JSON that was sealed.
            Assert.True(call.Open(data, iv));
            Assert.Equal(json, call.Json);

            var other = Client("another_essence").Encrypt(json, out var otherIv);
            // The same JSON sealed under another essence must not open.
            Assert.False(new GameServer.Call(harness.Server, "", "").Open(other, otherIv));
        }

        [Fact]
        public void KeyConfigRefusesALengthThatIsNotTheKeySize()
        {
            var wrapper = new CryptWrapper(Crypt.KeySize.SIZE_128);
            // A length of 32 does not match the 16 bytes of a 128-bit key, so setKeyConfig throws.
            Assert.Throws<UnityEngine.UnityException>(() => wrapper.setKeyConfig(FrameworkConfigure.API_DEFAULT_ESSENCE_KEY, 32, 0));
            // No cryptor is left behind after the throw.
            Assert.Null(wrapper.cryptor);
        }
    }
}
