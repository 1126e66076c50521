/*
 * Level row record whose properties MessagePack serializes keyed by their names.
 */
using System;
using MessagePack;

namespace Brasatia.Common.Master
{
	[Serializable]
	[MessagePackObject(true)]
	public class GardenLevelMaster
	{
		public int level { get; set; }
		public int exp { get; set; }
		public int drop_rate { get; set; }
	}
}
