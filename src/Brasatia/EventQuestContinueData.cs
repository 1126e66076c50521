/*
 * Shared singleton holding the return scene and next quest data when continuing.
 */
using CalbeTia.Object;
using UnityEngine;

namespace Brasatia
{
    public class EventQuestContinueData : SingletonObject<EventQuestContinueData>
    {
        public BACKSCENE backTarget;
        public NextQuestData nextData;

        public bool isContinue { get; set; }
    }
    
}
