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
				// Setting ModifMatrix recomputes the view at once, which also applies the 2-unit
				// downward shift again.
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

		/// <summary>
		/// modifMatrix is left at its default value here, and since it multiplies the look-at
		/// matrix, the view matrix comes out as that default.
		/// </summary>
		public Camera
			(	Vector3 position
			,	Vector3 lookAt
			)
		{	Position = position;
			LookAt = lookAt;
			calcViewMatrix();
		}

		protected void calcViewMatrix()
		{	Position.Y -= 2;
			LookAt.Y -= 2;
			// Each call lowers Position and LookAt by 2 again, so the view drifts down 2 units on
			// every Update unless a subclass resets Y first; ModifMatrix is applied before the
			// look-at.
			viewMatrix = modifMatrix * (Matrix.CreateLookAt(Position, LookAt, Vector3.Up));
		}

		public virtual void Update(GameTime gameTime)
		{	calcViewMatrix();
		}
	}
}
