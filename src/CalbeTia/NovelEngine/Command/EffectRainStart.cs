/*
 * Starts the rain effect with a given emission and speed and keeps the command's parameters in
 * context so the rain can be rebuilt later.
 */
using UnityEngine;

namespace CalbeTia.NovelEngine.Command
{
	public class EffectRainStart : AbstractCommand
	{
		private float emission;

		private float speed;

		public override void Validate()
		{
			if (this.parameters.Length != 3)
			{
				throw new UnityException("invalid parameters : " + string.Join("\t", this.parameters));
			}
			// Parameters 1 and 2 are the emission and speed passed to Effect.RainStart.
			this.emission = float.Parse(this.parameters[1]);
			this.speed = float.Parse(this.parameters[2]);
		}

		public override void CommandExecute()
		{
			// The whole parameter array is kept in context, so EffectRainStop can rebuild a start
			// command from its indices 1 and 2.
			base.context.current.effectRain = this.parameters;
            Effect.RainStart(this.emission, this.speed);
		}

		public override void CommandForward(bool screenUpdate)
		{
            if (screenUpdate)
            {
                Effect.RainStart(this.emission, this.speed);
            }
			base.context.current.effectRain = this.parameters;
		}

		public override string[] CreateRewindCommand()
		{
			return new string[]
			{
				"雨非表示"
			};
		}
	}
}
