using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Lucid0
{	public class Camera
	{	private Matrix viewMatrix;
		private Matrix modifMatrix;

		public Matrix ViewMatrix
		{	get { return viewMatrix; }
			set { viewMatrix = value; }
		}

		public Matrix ModifMatrix
		{	get { return modifMatrix; }
			set
			{	modifMatrix = value;
				// Setting ModifMatrix recomputes the view at once.
				calcViewMatrix();
			}
		}

		protected Vector3 Position;
		protected Vector3 LookAt;

		public Camera()
		{	Position = new Vector3(0, 0, 10);
			LookAt = Vector3.Zero;
			modifMatrix = Matrix.Identity;
			calcViewMatrix();
		}

		public Camera
			(	Vector3 position
			,	Vector3 lookAt
			)
		{	Position = position;
			LookAt = lookAt;
			modifMatrix = Matrix.Identity;
			calcViewMatrix();
		}

		protected void calcViewMatrix()
		{	Vector3 down = new Vector3(0, 2, 0);
			// The view looks from 2 units below Position and LookAt; ModifMatrix is applied before
			// the look-at.
			viewMatrix = modifMatrix * (Matrix.CreateLookAt(Position - down, LookAt - down, Vector3.Up));
		}

		public virtual void Update(GameTime gameTime)
		{	calcViewMatrix();
		}
	}
}
