/*
 * Base class for game objects that group XNA game components under a name. It offers virtual hooks
 * for updating, editor moves and rotations, edit-state changes and positioning. Every hook does
 * nothing, and GetPosition returns null, unless a subclass overrides it.
 */
using Microsoft.Xna.Framework;

namespace Lucid0
{
    public class Entity
    {
        public bool IsActive;

        public bool IsEdited;

        protected Game game;
        public Game Game
        {
            get
            {
                return game;
            }
        }

        protected string name;
        public string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// Components live in a collection owned by the entity. addComponent adds only here, not to
        /// the Game's own Components.
        /// </summary>
        private GameComponentCollection components;
        public GameComponentCollection Components
        {
            get
            {
                return components;
            }
        }

        public Entity(string name, Game game)
        {
            this.name = name;
            this.game = game;
            components = new GameComponentCollection();
            IsActive = true;
        }

        public void addComponent(IGameComponent component)
        {
            components.Add(component);
        }

        public virtual void Update(GameTime gameTime)
        {
            
        }

        public virtual void MoveUp()
        {

        }

        public virtual void MoveDown()
        {

        }

        public virtual void MoveLeft()
        {

        }

        public virtual void MoveRight()
        {
            
        }

        public virtual void RotateLeft()
        {

        }

        public virtual void RotateRight()
        {
            
        }

        /// <summary>
        /// Hook for subclasses to react after IsEdited changes. EPlayer uses it to pass the flag
        /// down to its model.
        /// </summary>
        public virtual void IsEditedChanged()
        {

        }

        public virtual Position GetPosition()
        {
            // Entities without a position return null, so callers must check the result.
            return null;
        }

        public virtual void SetPosition(Position position)
        {

        }
    }
}
