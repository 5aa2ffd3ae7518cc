/*
 * Raises Next each time clicked reports the space key, then runs the base update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Lucid0
{
	class CStoryControler : CControler
	{	public delegate void Method();

		public event Method Next;

		public CStoryControler(Game game)
			: base(game)
		{

		}

		public override void Update(GameTime gameTime)
		{	if ( clicked(Keys.Space))
			{	Next();
			}
			base.Update(gameTime);
		}
	}
}
