/*
 * Describes an adventure script as plain data. Backgrounds, music and voices are id-to-file
 * defines, and the cast is id-to-name pairs. Each scene has a type and params holding an id, a
 * position and serif lines made of a voice id and text.
 */
using System;

namespace Brasatia.Garden {
    public class DutyAdvModel {
        AdvData advData;

        [Serializable]
        public struct AdvData {

            Define[] background;
            Define[] bgm;
            Define[] voice;
            CharacterDefine[] character;
            Scenes[] scenes;
            
            public struct CharacterDefine {
                public int id;
                public string name;
            }
            public struct Define {
                public int id;
                public string file;
            }
            public struct SceneData {
                public int id;
                public int position;
                public Serif[] serif;
            }
            public struct Scenes {
                public int type;
                /// <summary>
                /// The @ prefix lets the keyword params be used as a field name.
                /// </summary>
                public SceneData @params;
            }
            public struct Serif {
                public int voice;
                public string text;
            }
        }
    }

}
