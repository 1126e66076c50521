/*
 * Wraps one UserMailbox record and derives display values from it: its age against the
 * TimeSystemManager clock, a received flag, a category code and a bill id. Every derived member
 * reads data, so SetData must have run first.
 */
using System;
using Brasatia.Protocol.DataFormat.UserData;
using CalbeTia;

namespace Brasatia
{
    [System.Serializable]
    public class MailBoxData
    {
        public UserMailbox data { get; private set; }

        public MailBoxData(UserMailbox value = null)
        {
            if(value != null)
            {
                SetData(value);
            }
        }

        public void SetData(UserMailbox value)
        {
            data = value;
        }

        private TimeSpan GetCreatedAt(DateTime now)
        {
            // created_at goes through DateTime.Parse, which throws on text it cannot parse.
            var createdAt = DateTime.Parse(data.created_at);
            return now - createdAt;
        }

        /// <summary>
        /// This is the negated age in seconds, so newer mail gives a larger value. For example,
        /// mail created 90 s ago yields -90.
        /// </summary>
        public long CreatedAt => -(long)GetCreatedAt(TimeSystemManager.Instance.Now).TotalSeconds;
        public int SerialID => data.serial_id;

        /// <summary>
        /// This is 1 while received_at is null and 0 once it is set.
        /// </summary>
        public int Limit => data.received_at == null ? 1 : 0;

        public int Type
        {
            get
            {
                // Object type 2 becomes 20 plus its object id, so object_id 4 gives 24. Any result
                // outside the listed set falls back to 3.
                var type = data.object_type == 2 ? 20 + data.object_id : data.object_type;

                return type == 1 || type == 4 || type == 5 || type == 6 || type == 21 || type == 24 || type == 22 ? type : 3;
            }
        }

        /// <summary>
        /// This is object_id only for type 2 entries. Every other type yields 99.
        /// </summary>
        public int Bill => data.object_type == 2 ? data.object_id : 99;
    }
}
