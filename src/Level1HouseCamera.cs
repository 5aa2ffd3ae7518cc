/*
 * Camera pulled back to depth 18; each update sets eye and target heights to the player's before
 * recomputing the view.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Lucid0
{
	public class Level1HouseCamera : Camera
	{	EPlayer ePlayer;

		public Level1HouseCamera(EPlayer ePlayer)
		{	this.ePlayer = ePlayer;
			Position.Z = 18;
		}

		public override void Update(GameTime gameTime)
		{	if (ePlayer.GetPosition() != null)
			{	Position.Y = LookAt.Y = ePlayer.GetPosition().Y;
			}
			
			base.Update(gameTime);
		}
	}

}
