/*
 * Turns arrow-key input into player movement events. Each Update checks keys through the
 * CControler base state and raises at most one of the four movement events. It then raises Stop
 * for each arrow released and Jump for an Up click. Subscribers attach through the custom event
 * accessors, which add to the private delegate fields that the raise methods call.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;



namespace Lucid0
{
    public class CPlayerControler : CControler
    {
        public delegate void Metoda();
        private Metoda goRightHandler;
        private Metoda goLeftHandler;
        private Metoda moveRightInAirHandler;
        private Metoda moveLeftInAirHandler;
        private Metoda stopHandler;
        private Metoda healthChangedHandler;
        private Metoda jumpHandler;

        public event Metoda GoRight
        {
            add { goRightHandler += value; }
            remove { goRightHandler -= value; }
        }

        public event Metoda GoLeft
        {
            add { goLeftHandler += value; }
            remove { goLeftHandler -= value; }
        }
        public event Metoda MoveRightInAir
        {
            add { moveRightInAirHandler += value; }
            remove { moveRightInAirHandler -= value; }
        }
        public event Metoda MoveLeftInAir
        {
            add { moveLeftInAirHandler += value; }
            remove { moveLeftInAirHandler -= value; }
        }
        public event Metoda Stop
        {
            add { stopHandler += value; }
            remove { stopHandler -= value; }
        }
        public event Metoda HealthChanged
        {
            add { healthChangedHandler += value; }
            remove { healthChangedHandler -= value; }
        }
        public event Metoda Jump
        {
            add { jumpHandler += value; }
            remove { jumpHandler -= value; }
        }




        public CPlayerControler(Game game) : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            // Right is checked before Left and clicked before held, so at most one of these four
            // events fires per frame. While Right is down, Left's events never fire.
            if (clicked(Keys.Right)) goRight();
            else if (keyboardState.IsKeyDown(Keys.Right)) moveRightInAir();
            else if (clicked(Keys.Left)) goLeft();
            else if (keyboardState.IsKeyDown(Keys.Left)) moveLeftInAir();
            
            //Come back to the current position if Direction key is released
            if (released(Keys.Right))stop();
            // These checks are independent, so releasing both arrows in the same frame raises Stop
            // twice.
            if (released(Keys.Left)) stop();
            
            if (clicked(Keys.Up))jump();

            base.Update(gameTime);
        }
        void healthChanged()
        {
            healthChangedHandler();
        }
        /// <summary>
        /// Each handler is called without a null check, so an event needs at least one subscriber
        /// before Update raises it.
        /// </summary>
        void goRight()
        {
            goRightHandler();
        }
        void goLeft()
        {
            goLeftHandler();
        }
        void moveRightInAir()
        {
            moveRightInAirHandler();
        }
        void moveLeftInAir()
        {
            moveLeftInAirHandler();
        }
        void stop()
        {
            stopHandler();
        }
        void jump()
        {
            jumpHandler();
        }
    }
}
