/*
 * Round-trips files through ExternalData. A helper encrypts bytes under the virtual name's actual
 * name and records the iv in ExternalData.infoList. The tests check that a serialized MasterData
 * loads back, and that a file whose bytes no longer decrypt is deleted while the load throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Brasatia;
using Brasatia.Common.Master;
using CalbeTia;
using MessagePack;
using MessagePack.Resolvers;
using Xunit;

namespace Game.Tests
{
    public class ExternalDataTests
    {
        static ExternalDataTests()
        {
            // A static constructor runs once, before the class's first test, so GAME_DATA_DIR
            // names a new temporary directory before any ExternalData call here.
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory("game-external-").FullName);
            // As FrameworkConfigure.InitializeFrameworkOnBeforeSceneLoad registers them.
            CompositeResolver.RegisterAndSetAsDefault(GeneratedResolver.Instance, BuiltinResolver.Instance, PrimitiveObjectResolver.Instance);
        }

        /// <summary>Writes a file in ExternalData's format: LZ4 MessagePack, AES with its key and a per-file iv.</summary>
        static string Write(string virtualName, byte[] contents)
        {
            var actualName = ExternalData.GetActualName(virtualName);
            File.WriteAllBytes(ExternalData.LocalPath + actualName, ExternalData.Crypter.Encrypt(contents, out var iv));
            // Dropping an older entry first keeps one info per actual name, so rewriting a file
            // replaces its iv instead of adding a second.
            ExternalData.infoList.list.RemoveAll(a => a.name == actualName);
            ExternalData.infoList.list.Add(new ExternalDataInfo { name = actualName, iv = iv });
            return actualName;
        }

        [Fact]
        public void MasterDataWrittenInTheFormatLoadsBack()
        {
            var master = new MasterData { Seat = new List<SeatMaster> { new SeatMaster { seat_id = 7, name = "seat", rarity = 3 } } };
            Write("test_master", LZ4MessagePackSerializer.Serialize(master));

            Assert.True(ExternalData.Exists("test_master"));
            var loaded = ExternalData.LoadAsObject<MasterData>("test_master");
            Assert.Equal(7, loaded.Seat[0].seat_id);
            Assert.Equal("seat", loaded.Seat[0].name);
        }

        [Fact]
        public void CorruptedFileIsDeletedForDownloadAndTheErrorRethrown()
        {
            var actualName = Write("test_corrupt", new byte[] { 1, 2, 3 });
            // Replaces the file after its iv was recorded, so its bytes no longer match what the
            // recorded entry was written for.
            File.WriteAllBytes(ExternalData.LocalPath + actualName, new byte[] { 9, 9, 9, 9 });

            Assert.ThrowsAny<Exception>(() => ExternalData.LoadAsBytes("test_corrupt"));
            Assert.False(ExternalData.Exists("test_corrupt"));
        }
    }
}
