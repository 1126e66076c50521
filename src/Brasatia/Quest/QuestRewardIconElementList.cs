/*
 * Rebuilds the reward icons from scratch: each buffered element's object is destroyed and the
 * buffer emptied before the base list creates elements for the new items.
 */
using Brasatia.Common;
using Brasatia.Common.Master;
using CalbeTia;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brasatia.Quest
{
	public class QuestRewardIconElementList : ElementList<QuestRewardIconElement, Brasatia.Common.Master.QuestMaster.Item>
	{
		public override void UpdateElement(List<Brasatia.Common.Master.QuestMaster.Item> list, bool refreshSelect = true)
		{
			foreach (QuestRewardIconElement item in elementBuffer)
			{
				UnityEngine.Object.Destroy(item.gameObject);
			}
			elementBuffer.Clear();
			base.UpdateElement(list);
		}
	}
}
