/*
 * Holds the profile screen's tab bar and four section objects. Its Initialize sets up the tab bar,
 * the top section and the title section, then finishes after one frame; the total and collect
 * sections get no Initialize call here.
 */
using System.Collections;
using CalbeTia.MVC;
using Brasatia.Common;

namespace Brasatia.Profile
{
    public class ProfileView : ViewBase
    {
        public TabController tab;

        public TopInfoController topInfoController;

        public TotalInfoController totalInfoController;

        public CollectInfoController collectInfoView;

        public TitleViewController titleView;

        protected override IEnumerator Initialize()
        {
            tab.Initialize();
            topInfoController.Initialize();
            titleView.Initialize();
            yield return null;
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {
        }
    }
}
