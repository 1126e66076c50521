/*
 * Unit tests run in-process without the player: GameData merging currency changes, and a master
 * table parsing header text.
 */
using System.Collections.Generic;
using Brasatia;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using CalbeTia.CommunicationProtocol;
using Xunit;

namespace Game.Tests
{
    public class GameDataTests
    {
        /// <summary>
        /// Builds a change carrying only a currency part; either list may be null, as the tests
        /// below pass.
        /// </summary>
        static ResponceChange Currency(List<UserCurrency> update, List<UserCurrency> delete) => new ResponceChange
        {
            currency = new ResponceChangeCurrency { update = update, delete = delete },
        };

        [Fact]
        public void ChangeReplacesHeldEntriesAndDeletesThem()
        {
            var data = new GameData();
            data.ChangeData(Currency(new List<UserCurrency> { new UserCurrency { currency_id = 1, quantity = 10 }, new UserCurrency { currency_id = 2, quantity = 5 } }, null));
            // A second update for currency 1 replaces the held entry by id rather than adding one,
            // so the count stays 2 and the quantity becomes 60.
            data.ChangeData(Currency(new List<UserCurrency> { new UserCurrency { currency_id = 1, quantity = 60 } }, null));
            Assert.Equal(2, data.currency.Count);
            Assert.Equal(60, data.currency.Find(a => a.currency_id == 1).quantity);

            // The delete is matched by currency_id alone; its quantity is left unset.
            data.ChangeData(Currency(null, new List<UserCurrency> { new UserCurrency { currency_id = 2 } }));
            Assert.Single(data.currency);
        }

        class Row : MasterBase
        {
            public int id { get; set; }
        }

        [Fact]
        public void AMasterTableSkipsAColumnItsRowsHaveNot()
        {
            // HasHeaders and masterList are static on the generic type, so they are shared by
            // every use of MasterTableBase<Row>.
            MasterTableBase<Row>.HasHeaders = true;
            // Row has no property for the memo column, so parsing skips it and reads only id.
            MasterTableBase<Row>.GetText("id,memo\n5,first\n6,second");
            Assert.Equal(new[] { 5, 6 }, MasterTableBase<Row>.masterList.ConvertAll(a => ((Row)a).id));
        }
    }
}
