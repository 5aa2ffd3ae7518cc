/*
 * Holds a level's entities and lets subclasses create them in LoadContent, which Initialize runs
 * only once. ActiveEntities and DeactiveEntities add or remove the components of entities whose
 * IsActive is set. Update updates the camera and each entity, then handles the keyboard. F1
 * toggles edit mode. In edit mode, with at least one entity, keys move, rotate or switch the
 * active entity, F12 saves entity positions and F11 loads them, using an XML file named after the
 * runtime type. Key presses are found by comparing this frame's keyboard state with the one kept
 * from the last frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerPhysics.Dynamics;
using System.Xml;
using System.IO;
using System.Xml.Serialization;

namespace Lucid0
{
   /*
        A pálya kezelésére szolgáló komponens.
    */
    public class Level : DrawableGameComponent
    {
        protected LucidGame MyGame;
        protected List<Entity> entities;

        public List<Entity> Entities
        {
            get { return entities; }
        }

        protected DebugView debugView;

        /// <summary>
        /// Guards LoadContent so that a second Initialize call does not create the entities again.
        /// </summary>
        protected bool isInicialized;

       /* Szerkesztő mód megvalósítása */
        public bool IsEdited
        {
            get { return isEdited; }
        }
        protected bool isEdited;

        public int ActiveEntity
        {
            get { return activeEntity; }
        }
        /// <summary>
        /// Index into entities of the entity being edited; it starts at 0, and the Space and Back
        /// handlers keep it within 0 to Count-1.
        /// </summary>
        protected int activeEntity;
        

        /* Billentyűs vezérléshez szükséges kliens oldali változók */
        KeyboardState keyboardState;
        KeyboardState prevKeyboardState;


        //Konstruktor.
        public Level(Game game): base(game) {

            MyGame = (LucidGame)game;
            entities = new List<Entity>();
            
            isInicialized = false;
       
            debugView = new DebugView(game);
                      

        }

        //Entity hozzáadása a level listájához
        protected void addEntity(Entity entity) {
            entities.Add(entity);
        }

        //Megjeleníti az összes entity-t.
        public void ActiveEntities()
        {
            // Only entities with IsActive set take part; adding their components to
            // Game.Components is what makes the game update and draw them.
            foreach (Entity entity in entities)
                if (entity.IsActive)
                    foreach (IGameComponent component in entity.Components)
                        Game.Components.Add(component);
        }

        //Eltávolítja az összes entity-t
        public void DeactiveEntities()
        {
            // Removes the components of the entities that are active at the time of this call.
            foreach (Entity entity in entities)
                if (entity.IsActive)
                    foreach (IGameComponent component in entity.Components)
                        Game.Components.Remove(component);
        }

        //Konkrét entity-k létrehozása.
        protected virtual void LoadContent()
        {
            if (MyGame.Physics.World != null && (Game as LucidGame).DebugView)
            {
                // Assigning rather than adding replaces any earlier BodyAdded handler; every body
                // added to the world from now on is passed to the debug view.
                MyGame.Physics.World.BodyAdded = new BodyDelegate(debugView.BodyAdded);
                Game.Components.Add(debugView);
            }
        }
        public override void Initialize()
        {
            if (!isInicialized)
{
                isInicialized = true;

                LoadContent();
            }
            base.Initialize();
        }

        /// <summary>
        /// A level with no entities has none to mark.
        /// </summary>
        protected virtual void modeChanged() {
            if (entities.Count == 0)
                return;
            // Only the active entity is marked with the level's new mode and told that its flag
            // changed.
            entities[activeEntity].IsEdited = IsEdited;
            entities[activeEntity].IsEditedChanged();
        }

        public override void Update(GameTime gameTime)
        {
            // Camera and entities are updated before input is read, so a move made this frame
            // reaches them on the next Update.
            if (MyGame.Scene.Camera != null)
                MyGame.Scene.Camera.Update(gameTime);
            foreach (Entity entity in entities)
                entity.Update(gameTime);

            // Read once per frame; clicked compares it with prevKeyboardState, which is updated
            // only at the end of Update.
            keyboardState = Keyboard.GetState();

            //Mikor nyomjuk le az F1-et átkapcsol szerkesztő és játékmódba mindegyik Level, közben pedig
            //meghívódik ez a metódus.
            if (clicked(Keys.F1))
            {
                // F1 toggles even with no entities; modeChanged then has nothing to mark.
                isEdited = !isEdited;
                modeChanged();
            }

            //Csak szerkesztő módban.
            if (isEdited && entities != null && entities.Count>0)
            {
                //Pálya mentése xml file-ba.
                if (clicked(Keys.F12))
                    savePositions();
                
                //Pálya betöltése xml file-ból.
                else if (clicked(Keys.F11))
                   loadPositions(); 
                
                //Lépésenkénti mozgatás (Ctrl + nyilak)
                else if (keyboardState.IsKeyDown(Keys.LeftControl) && clicked(Keys.Up))
                    entities[activeEntity].MoveUp();
                else if (keyboardState.IsKeyDown(Keys.LeftControl) && clicked(Keys.Down))
                    entities[activeEntity].MoveDown();
                else if (keyboardState.IsKeyDown(Keys.LeftControl) && clicked(Keys.Left))
                    entities[activeEntity].MoveLeft();
                else if (keyboardState.IsKeyDown(Keys.LeftControl) && clicked(Keys.Right))
                    entities[activeEntity].MoveRight();

                //Folyamatos mozgás
                else if (keyboardState.IsKeyDown(Keys.Up) && !keyboardState.IsKeyDown(Keys.LeftControl))
                    entities[activeEntity].MoveUp();
                else if (keyboardState.IsKeyDown(Keys.Down) && !keyboardState.IsKeyDown(Keys.LeftControl))
                    entities[activeEntity].MoveDown();
                else if (keyboardState.IsKeyDown(Keys.Left) && !keyboardState.IsKeyDown(Keys.LeftControl))
                    entities[activeEntity].MoveLeft();
                else if (keyboardState.IsKeyDown(Keys.Right) && !keyboardState.IsKeyDown(Keys.LeftControl))
                    entities[activeEntity].MoveRight();

                //Forgatás jobbra-balra (P, O)
                else if (keyboardState.IsKeyDown(Keys.P))
                    entities[activeEntity].RotateRight();
                else if (keyboardState.IsKeyDown(Keys.O))
                    entities[activeEntity].RotateLeft();

                //Aktív entity váltás
                else if (clicked(Keys.Space))
                    changeEntitiesActivness((activeEntity + 1) % entities.Count);
                else if (clicked(Keys.Back))
                {
                    // Back steps to the previous entity and wraps from 0 to the last index, so
                    // with 3 entities 0 becomes 2. Like every branch of this chain, it runs only
                    // when no earlier key in the chain fired this frame.
                    int newActive = activeEntity - 1;
                    if (newActive < 0)
                        newActive = entities.Count - 1;
                    changeEntitiesActivness(newActive);
                }    
            }
            
            //Ez a végén kell legyen.
            prevKeyboardState = keyboardState;
        }

        //Aktív entity váltás. A régi kikerül, az új bekerül a szerkesztésbe.
        protected void changeEntitiesActivness(int newActiveEntity)
        {
            // The old entity is unmarked before activeEntity changes and the new one is marked
            // after. Space passes (activeEntity + 1) % Count, so with 3 entities index 2 wraps to
            // 0.
            entities[activeEntity].IsEdited = false;
            entities[activeEntity].IsEditedChanged();

            activeEntity = newActiveEntity;
            entities[activeEntity].IsEdited = true;
            entities[activeEntity].IsEditedChanged();
        }

        private bool clicked(Keys key)
        {
            // True only on the first frame a key is down. Because of this, Ctrl+arrow moves one
            // step per press, while a plain arrow held down moves on every frame.
            return keyboardState.IsKeyDown(key) && !prevKeyboardState.IsKeyDown(key);
        }

        public override void Draw(GameTime gameTime) 
        {
            base.Draw(gameTime);  
        }

        /*
           Egy xml fájlba elmenteni a levelomponenetben levő entity-k pozícióinak adatait.
         */
        protected virtual void savePositions()
        {
            // The file name is the namespace-qualified runtime type name, such as "Lucid0.Level"
            // for this class, so each Level subclass saves to its own file. The file is relative
            // to the working directory and written in the system's default encoding.
            XmlWriter writer = new XmlTextWriter(this.GetType().ToString(),
                                    System.Text.Encoding.Default);

            writer.WriteStartDocument();
            writer.WriteStartElement("LEVEL");

            for (int i = 0; i < entities.Count; i++)
            {
                writer.WriteStartElement("ELEMENT");

                writer.WriteElementString("ID", i.ToString());
                writer.WriteElementString("NAME", entities[i].Name);

                writer.WriteStartElement("POSITION");

                // An entity without a position still gets a POSITION element with no content,
                // which loadPositions skips through its IsEmptyElement check.
                if (entities[i].GetPosition() != null)
                {
                    // Invariant culture keeps '.' as the decimal separator whatever the system
                    // locale, matching the Single.Parse calls in loadPositions.
                    writer.WriteElementString("X", entities[i].GetPosition().X.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteElementString("Y", entities[i].GetPosition().Y.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteElementString("Z", entities[i].GetPosition().Z.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteElementString("ROTATION", entities[i].GetPosition().Rotation.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
           
            writer.WriteEndElement();
            writer.Close();
            Console.WriteLine("Level saved.");
        }

        /*
           Egy xml fájlból kiolvasni a levelomponenben található entity-k pozícióit.
         */
        protected virtual void loadPositions()
        {
            // When no saved file exists for this type, nothing changes and only a message is
            // printed.
            if (!File.Exists(this.GetType().ToString()))
            {
                Console.WriteLine("There is no load file " + this.GetType().ToString());
                return;
            }
            //  Útvonal valamint fájlnév (mit akarunk olvasni)
            XmlTextReader reader = new XmlTextReader(this.GetType().ToString());
            // With no resolver, references in the file to external DTDs or entities are not
            // fetched.
            reader.XmlResolver = null;
            // Holds the most recent NAME so that the POSITION following it in the same ELEMENT can
            // be matched to entities.
            string name = "";
            while (reader.Read())
            {
                if (reader.Name == "ID")
                    reader.ReadElementContentAsInt();
                if (reader.Name == "NAME")
                    name = reader.ReadElementContentAsString();
                if (reader.Name == "POSITION")
                {
                    if (!reader.IsEmptyElement &&
                        reader.IsStartElement())
                    {
                        // A fresh Position is made for each POSITION element that has content.
                        Position position = new Position();
                        while (reader.Read())
                        {
                            if (reader.Name == "X")
                                position.X = Single.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                            if (reader.Name == "Y")
                                position.Y = Single.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                            if (reader.Name == "Z")
                                position.Z = Single.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                            if (reader.Name == "ROTATION")
                            {
                                position.Rotation = Single.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                try
                                {
                                    // The position is applied only once ROTATION is read, so X, Y
                                    // and Z must come before it, in the order savePositions writes
                                    // them. Every entity with a matching non-empty name receives
                                    // this same Position object.
                                    if (name != "")
                                        for (int i = 0; i < entities.Count; i++)
                                            if (entities[i].Name == name)
                                                entities[i].SetPosition(position);
                                }
                                catch (ArgumentOutOfRangeException)
                                {
                                    Console.WriteLine("Level file " + this.GetType().ToString() + " is bad!");
                                }
                                // Leaves the inner loop and goes back to scanning for the next
                                // element's NAME.
                                break;
                            }
                        }
                    }
                   
                }

            }
            reader.Close();

            Console.WriteLine("Level loaded.");

        }
    }

}
