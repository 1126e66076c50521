/*
 * Singleton that carries the chosen character id into the join scene.
 */
using CalbeTia.Object;

namespace Brasatia.Tutorial
{
	public class TutorialCharacterJoinData : SingletonObject<TutorialCharacterJoinData>
	{
		public int hotokeId { get; set; }

	}
}
