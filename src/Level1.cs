/*
 * Builds the house level and runs it each frame. LoadContent sets gravity first, then adds
 * entities from the top of the house down: a layered background, clouds, walls, a roof, six floors
 * of static platforms, dynamic books and boxes, moving platforms, ghosts, bears, a box generator,
 * sensors, a zombie, the player and on-screen bars. It finishes with ActiveEntities,
 * loadPositions, the music and the base call. Update steps the shared Farseer world only while the
 * level is not being edited, then fires triggers and defers to the base class. modeChanged wakes
 * every body when editing ends, so sleeping bodies start simulating again.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using FarseerPhysics;
using FarseerPhysics.Factories;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;

namespace Lucid0
{
    /// <summary>
    /// The level's content is built entirely in LoadContent through the inherited addEntity. Its
    /// only state of its own is the checkpoint controller.
    /// </summary>
    public class Level1 : Level 
    {

        /// <summary>
        /// Holds the box generator, the moving floor and the zombie from the lowest floors. It is
        /// created in LoadContent only after those three entities exist, so it is null until
        /// LoadContent runs.
        /// </summary>
        private LastCheckpointController lastCheckpointController; 

        /// <summary>
        /// Does no setup of its own. All entities are built later in LoadContent, not here.
        /// </summary>
        public Level1(Game game): base(game)
        {            
        }

        /// <summary>
        /// Order matters here. Gravity is set before any body-backed entity is created, and the
        /// player exists before the camera that follows it. ActiveEntities and loadPositions run
        /// only once every entity has been added, and base.LoadContent is the last call.
        /// </summary>
        protected override void LoadContent()
        {
            // Y points up in this world, since gravity is negative Y. Lower floors therefore have
            // smaller or negative Y values, from the roof at 40 down to the bottom floor at -25.
            MyGame.Physics.Initialize(new Vector2(0, -9.8f));   // Fyzika

            // A shared width for the roof and the bottom floors. The roof and floor6_1 use 18,
            // floor5_10 uses 18 - 3 = 15, and the box generator spans 18 - 1 = 17, so changing
            // this value resizes all four together.
            float houseWidth = 18;
           
            #region BACKGROUND
            // One entity carries all seven background sprites as components, so they are added to
            // the level as a single unit.
            Entity background = new Entity("test sprite", Game);
            // Despite its name, this offset goes into each sprite's Y value. For example, the sky
            // sits at -25 + 60 = 35 and bg_1 at -25 + 15 = -10, while the third coordinate steps
            // from -90 to -30 in tens.
            float zPosition = -25;

            // Layers run from the farthest at Z -90 (130 x 130) to the nearest at Z -30 (70 x 70).
            // The size shrinks as Z rises toward the camera side.
            background.addComponent(new CPointSprite("background/obloha", new Position(0, zPosition+60, -90), new Vector2(130, 130), Game));
            background.addComponent(new CPointSprite("background/bg_1", new Position(0, zPosition+15, -80), new Vector2(130, 130),Game));
            background.addComponent(new CPointSprite("background/bg_2", new Position(0, zPosition+15, -70), new Vector2(100, 100), Game));
            background.addComponent(new CPointSprite("background/bg_3", new Position(0, zPosition+15, -60), new Vector2(90, 90), Game));
            background.addComponent(new CPointSprite("background/bg_4_whole", new Position(0, zPosition + 10, -50), new Vector2(70, 70), Game));
            background.addComponent(new CPointSprite("background/bg_5_whole", new Position(0, zPosition + 5, -40), new Vector2(70, 70), Game));
            background.addComponent(new CPointSprite("background/bg_6_whole", new Position(0, zPosition + 12, -30), new Vector2(70, 70), Game));
            addEntity(background);

            // Both cloud entities pass 10 as their first argument. This back one is added among
            // the background entities, and the front one is added after the player.
            EClouds cloudsBack = new EClouds(10, "cloudsback", Game);
            addEntity(cloudsBack);
            
            #region CIHLOVA ZEED
            // Only Y is set, to 40, the same height as the roof. The other coordinates keep
            // whatever the parameterless PhysPosition constructor gives.
            PhysPosition cihlovaZedPos = new PhysPosition();
            cihlovaZedPos.Y = 40;
            // This ghost gets GhostType.CollideWithWalls, unlike the four ghosts on the fifth
            // floor, which use CollideWithEverything.
            addEntity(new EGhost1(cihlovaZedPos, "ghost1", GhostType.CollideWithWalls, Game));
            #endregion

            #endregion

            #region CIHLA KOLO OKEN
            // The eight wall_window models are built with identical arguments and differ only by
            // name. Each sits at (0, 36) with a 0.2 x 5 static collision rectangle and a trailing
            // -1.
            addEntity(new EModelWithPhysics("wall_window", new Vector2(0, 36), 0.0f, new Vector3(1.0f, 1f, 1.0f), new VerticesRectangle(0.2f, 5f).Vertices, BodyType.Static, "wwindow1", Game, -1));
            addEntity(new EModelWithPhysics("wall_window", new Vector2(0, 36), 0.0f, new Vector3(1.0f, 1f, 1.0f), new VerticesRectangle(0.2f, 5f).Vertices, BodyType.Static, "wwindow2", Game, -1));
            addEntity(new EModelWithPhysics("wall_window", new Vector2(0, 36), 0.0f, new Vector3(1.0f, 1f, 1.0f), new VerticesRectangle(0.2f, 5f).Vertices, BodyType.Static, "wwindow3", Game, -1));
            addEntity(new EModelWithPhysics("wall_window", new Vector2(0, 36), 0.0f, new Vector3(1.0f, 1f, 1.0f), new VerticesRectangle(0.2f, 5f).Vertices, BodyType.Static, "wwindow4", Game, -1));
            addEntity(new EModelWithPhysics("wall_window", new Vector2(0, 36), 0.0f, new Vector3(1.0f, 1f, 1.0f), new VerticesRectangle(0.2f, 5f).Vertices, BodyType.Static, "wwindow5", Game, -1));
            addEntity(new EModelWithPhysics("wall_window", new Vector2(0, 36), 0.0f, new Vector3(1.0f, 1f, 1.0f), new VerticesRectangle(0.2f, 5f).Vertices, BodyType.Static, "wwindow6", Game, -1));
            addEntity(new EModelWithPhysics("wall_window", new Vector2(0, 36), 0.0f, new Vector3(1.0f, 1f, 1.0f), new VerticesRectangle(0.2f, 5f).Vertices, BodyType.Static, "wwindow7", Game, -1));
            addEntity(new EModelWithPhysics("wall_window", new Vector2(0, 36), 0.0f, new Vector3(1.0f, 1f, 1.0f), new VerticesRectangle(0.2f, 5f).Vertices, BodyType.Static, "wwindow8", Game, -1));
            #endregion

            #region ZIDY
            // Each wall passes its render scale (the Vector3) and its collision rectangle
            // separately, so editing one leaves the other unchanged. For example, wall2 is drawn
            // 1.6 tall but collides as 1.4.
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(-4, 32), 0.0f, new Vector3(0.22f, 1.22f, 1f), new VerticesRectangle(.20f, 1.20f).Vertices, BodyType.Static, "wall1", Game));
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(-4, 25), 0.0f, new Vector3(0.22f, 1.6f, 1f), new VerticesRectangle(.20f, 1.40f).Vertices, BodyType.Static, "wall2", Game));
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(-4, 15), 0.0f, new Vector3(0.22f, 2.6f, 1f), new VerticesRectangle(.20f, 2.4f).Vertices, BodyType.Static, "wall6", Game));

            // The right-hand column mirrors the left one at X = 4, using the same sizes.
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(4, 32), 0.0f, new Vector3(0.22f, 1.22f, 1f), new VerticesRectangle(.20f, 1.2f).Vertices, BodyType.Static, "wall3", Game));
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(4, 25), 0.0f, new Vector3(0.22f, 1.6f, 1f), new VerticesRectangle(.20f, 1.4f).Vertices, BodyType.Static, "wall4", Game));
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(4, 15), 0.0f, new Vector3(0.22f, 2.6f, 1f), new VerticesRectangle(.20f, 2.4f).Vertices, BodyType.Static, "wall5", Game));

            // The two long side walls differ in height: wall7 on the left is 42 units and wall8 on
            // the right is 30. wall9, 8 units tall, is added lower down at Y = -15.
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(-4, 15), 0.0f, new Vector3(0.22f, 42f, 1f), new VerticesRectangle(.20f, 42f).Vertices, BodyType.Static, "wall7", Game));
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(4, 15), 0.0f, new Vector3(0.22f, 30f, 1f), new VerticesRectangle(.20f, 30f).Vertices, BodyType.Static, "wall8", Game));
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(4, -15), 0.0f, new Vector3(0.22f, 8f, 1f), new VerticesRectangle(.20f, 8f).Vertices, BodyType.Static, "wall9", Game));
            #endregion

            #region STRECHA
            // Built from houseWidth, so the render scale and the collision box are both 18 x 2.
            addEntity(new EModelWithPhysics("roof", new Vector2(0, 40), 0.0f, new Vector3(houseWidth, 2f, 1f), new VerticesRectangle(houseWidth, 2f).Vertices, BodyType.Static, "roof", Game,1));
            #endregion

            #region PODLAHA 1. LEVEL
            // The top floor is split into two static pieces: one 10 wide at X = 5 and one 2 wide
            // at X = 15.
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(5, 35), 0.0f, new Vector3(10, 0.2f, 1f), new VerticesRectangle(10f, .2f).Vertices, BodyType.Static, "floor0_1", Game));
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(15, 35), 0.0f, new Vector3(2, 0.2f, 1f), new VerticesRectangle(2, .2f).Vertices, BodyType.Static, "floor0_2", Game));
            
            //postel
            addEntity(new EModelWithPhysics("bed", new Vector2(2, 35.15f), 0.0f, new Vector3(1,1,1f), new VerticesRectangle(3f, .6f).Vertices, BodyType.Static, "bad", Game));
            //policka
            addEntity(new EModelWithPhysics("shelf", new Vector2(2, 36), 0.0f, new VerticesRectangle(2.5f, .1f).Vertices, new Vector2(10f,0f), 0f, 0.1f, "shelf1", Game));

            //knihy padajici
            addEntity(new EModelWithPhysics("book", new Vector2(0, 36), 0.0f, new Vector3(0.2f, 0.6f, 1.0f), new VerticesRectangle(.2f, .6f).Vertices, BodyType.Dynamic, "book4", Game,-1));

            // Books are dynamic bodies, so gravity acts on them as soon as the world steps. book1
            // to book3 share the same spawn point, (0, 38).
            addEntity(new EModelWithPhysics("book", new Vector2(0, 38), 0.0f, new Vector3(0.2f, 0.6f, 1.0f), new VerticesRectangle(.2f, .6f).Vertices, BodyType.Dynamic, "book1", Game,-1));
            addEntity(new EModelWithPhysics("book", new Vector2(0, 38), 0.0f, new Vector3(0.2f, 0.6f, 1.0f), new VerticesRectangle(.2f, .6f).Vertices, BodyType.Dynamic, "book2", Game,-1));
            addEntity(new EModelWithPhysics("book", new Vector2(0, 38), 0.0f, new Vector3(0.2f, 0.6f, 1.0f), new VerticesRectangle(.2f, .6f).Vertices, BodyType.Dynamic, "book3", Game,-1));
            
            // Six bears are placed in total, bear1 through bear6, one in each floor region.
            addEntity(new EBear(new Vector2(8, 36), "bear1", Game));
            #endregion

            #region PODLAHA 2.LEVEL
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(0, 28), 0.0f, new Vector3(13.75f, 0.2f, 1f), new VerticesRectangle(13.7f, .2f).Vertices, BodyType.Static, "floor1", Game));
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(2, 30), 0.0f, new Vector3(.3f, 3f, 1f), new VerticesRectangle(.3f, 3f).Vertices, BodyType.Static, "divwall", Game));
            // box1 and box2 are the only 1.5 x 1.5 dynamic boxes. Both pass 1 as the trailing
            // argument, where the smaller crates and boxes pass -1.
            addEntity(new EModelWithPhysics("box", new Vector2(4,30 ), 0.0f, new Vector3(1.5f, 1.5f, 1.0f), new VerticesRectangle(1.5f, 1.5f).Vertices, BodyType.Dynamic, "box1", Game,1));
            //dvoudvere
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(2, 30), 0.0f, new Vector3(3.75f, 0.2f, 1f), new VerticesRectangle(3.75f, 0.2f).Vertices, new Vector2(0f, 0f), "rotatefloor", Game));

            addEntity(new EBear(new Vector2(8, 33), "bear2", Game));
            #endregion

            #region PODLAHA 3.LEVEL
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(0, 22), 0.0f, new Vector3(15, 0.2f, 1f), new VerticesRectangle(15f, .2f).Vertices, BodyType.Static, "floor2", Game));
            addEntity(new EModelWithPhysics("box", new Vector2(-4, 28), 0.0f, new Vector3(1.5f, 1.5f, 1.0f), new VerticesRectangle(1.5f, 1.5f).Vertices, BodyType.Dynamic, "box2", Game,1));
            //policka
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(2, 25), 0.0f, new Vector3(5f, 0.1f, 1f), new VerticesRectangle(5, .1f).Vertices, BodyType.Static, "shelf3", Game));

            addEntity(new EBear(new Vector2(8, 23), "bear3", Game));
            #endregion

            #region PODLAHA 4.LEVEL
            // The four floor3 pieces all start at (0, 15) and differ only in name and width: 10,
            // 3, 4 and 2.
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(0, 15), 0.0f, new Vector3(10f, 0.2f, 1f), new VerticesRectangle(10f, .2f).Vertices, BodyType.Static, "floor3_1", Game));
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(0, 15), 0.0f, new Vector3(3f, 0.2f, 1f), new VerticesRectangle(3f, .2f).Vertices, BodyType.Static, "floor3_2", Game));
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(0, 15), 0.0f, new Vector3(4f, 0.2f, 1f), new VerticesRectangle(4f, .2f).Vertices, BodyType.Static, "floor3_3", Game));
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(0, 15), 0.0f, new Vector3(2f, 0.2f, 1f), new VerticesRectangle(2f, 0.2f).Vertices, BodyType.Static, "floor3_4", Game));
            
            // These shelves use the overload that takes a Vector2 and two numbers instead of a
            // BodyType and a scale. The paired calls pass opposite X vectors (5 and -5),
            // movingblock5 passes -2, and all five pass 1 and 80.
            addEntity(new EModelWithPhysics("shelf", new Vector2(6, 16), 0.0f, new VerticesRectangle(2.4f, .1f).Vertices, new Vector2(5f,0f),1f, 80, "movingblock1", Game));
            addEntity(new EModelWithPhysics("shelf", new Vector2(8, 16), 0.0f, new VerticesRectangle(2.4f, .1f).Vertices, new Vector2(-5f, 0f), 1f, 80, "movingblock2", Game));
            addEntity(new EModelWithPhysics("shelf", new Vector2(0, 18), 0.0f, new VerticesRectangle(2.4f, .1f).Vertices, new Vector2(5f, 0f), 1f, 80, "movingblock3", Game));
            addEntity(new EModelWithPhysics("shelf", new Vector2(6, 18), 0.0f, new VerticesRectangle(2.4f, .1f).Vertices, new Vector2(-5f, 0f), 1f, 80, "movingblock4", Game));
            addEntity(new EModelWithPhysics("shelf", new Vector2(6, 18), 0.0f, new VerticesRectangle(2.4f, .1f).Vertices, new Vector2(-2f, 0f), 1f, 80, "movingblock5", Game));
            addEntity(new EBear(new Vector2(8, 19), "bear4", Game));
            #endregion

            #region PODLAHA 5.LEVEL
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(0, 8), 0.0f, new Vector3(4f, 0.2f, 1f), new VerticesRectangle(4f, .2f).Vertices, BodyType.Static, "floor4_11", Game));
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(0, 8), 0.0f, new Vector3(4f, 0.2f, 1f), new VerticesRectangle(4f, .2f).Vertices, BodyType.Static, "floor4_12", Game));
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(0, 8), 0.0f, new Vector3(4f, 0.2f, 1f), new VerticesRectangle(4f, .2f).Vertices, BodyType.Static, "floor4_13", Game));
            // lift1 passes (0, 8), 1, 80 and a trailing 5. moving5_1 and moving5_2 further down
            // use the same shape of call.
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(0, 5), 0.0f, new Vector3(1f, 0.2f, 1f), new VerticesRectangle(1f, .2f).Vertices, new Vector2(0,8),1f,80,"lift1",Game,5));
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(0, 10), 0.0f, new Vector3(1f, 0.2f, 1f), new VerticesRectangle(1f, .2f).Vertices, BodyType.Static, "floor4_5", Game));
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(0, 10), 0.0f, new Vector3(1f, 0.2f, 1f), new VerticesRectangle(1f, .2f).Vertices, BodyType.Static, "floor4_6", Game));
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(0, 8), 0.0f, new Vector3(14f, 0.2f, 1f), new VerticesRectangle(14.0f, .2f).Vertices, BodyType.Static, "floor4_7", Game));

            // Six 0.5 crates line the floor at Y = 8, spaced one unit apart from X = 4 down to X =
            // -1.
            addEntity(new EModelWithPhysics("crate", new Vector2(4, 8), 0.0f, new Vector3(0.5f, 0.5f, 0.5f), new VerticesRectangle(0.5f, 0.5f).Vertices, BodyType.Dynamic, "box1f4", Game, -1));
            addEntity(new EModelWithPhysics("crate", new Vector2(3, 8), 0.0f, new Vector3(0.5f, 0.5f, 0.5f), new VerticesRectangle(0.5f, 0.5f).Vertices, BodyType.Dynamic, "box2f4", Game, -1));
            addEntity(new EModelWithPhysics("crate", new Vector2(2, 8), 0.0f, new Vector3(0.5f, 0.5f, 0.5f), new VerticesRectangle(0.5f, 0.5f).Vertices, BodyType.Dynamic, "box3f4", Game, -1));
            addEntity(new EModelWithPhysics("crate", new Vector2(1, 8), 0.0f, new Vector3(0.5f, 0.5f, 0.5f), new VerticesRectangle(0.5f, 0.5f).Vertices, BodyType.Dynamic, "box4f4", Game, -1));
            addEntity(new EModelWithPhysics("crate", new Vector2(0, 8), 0.0f, new Vector3(0.5f, 0.5f, 0.5f), new VerticesRectangle(0.5f, 0.5f).Vertices, BodyType.Dynamic, "box5f4", Game, -1));
            addEntity(new EModelWithPhysics("crate", new Vector2(-1, 8), 0.0f, new Vector3(0.5f, 0.5f, 0.5f), new VerticesRectangle(0.5f, 0.5f).Vertices, BodyType.Dynamic, "box6f4", Game, -1));

            //duchove
            addEntity(new EGhost1(new PhysPosition(8, 3, 0), "ghost2", GhostType.CollideWithEverything, Game));
            // Four ghosts sit at Y = 3, spaced four units apart at X = 8, 4, -4 and -8, and all
            // collide with everything.
            addEntity(new EGhost1(new PhysPosition(4, 3, 0), "ghost3", GhostType.CollideWithEverything, Game));
            addEntity(new EGhost1(new PhysPosition(-4, 3, 0), "ghost4", GhostType.CollideWithEverything, Game));
            addEntity(new EGhost1(new PhysPosition(-8, 3, 0), "ghost5", GhostType.CollideWithEverything, Game));
            
            addEntity(new EBear(new Vector2(5, 7), "bear5", Game));
            #endregion

            #region PODLAHA 6.LEVEL
            // The sixth floor is a three-by-three grid of 4-wide static platforms at X = -5, 0, 5
            // and Y = -2, -6, -10. The X = 5 slot of the bottom row is floor5_11, which is added
            // after the boxes.
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(-5, -2), 0.0f, new Vector3(4f, 0.2f, 1f), new VerticesRectangle(4f, .2f).Vertices, BodyType.Static, "floor5_1", Game));
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(0, -2), 0.0f, new Vector3(4f, 0.2f, 1f), new VerticesRectangle(4f, .2f).Vertices, BodyType.Static, "floor5_2", Game));
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(5, -2), 0.0f, new Vector3(4f, 0.2f, 1f), new VerticesRectangle(4f, .2f).Vertices, BodyType.Static, "floor5_3", Game));
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(-5, -6), 0.0f, new Vector3(4f, 0.2f, 1f), new VerticesRectangle(4f, .2f).Vertices, BodyType.Static, "floor5_4", Game));
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(0, -6), 0.0f, new Vector3(4f, 0.2f, 1f), new VerticesRectangle(4f, .2f).Vertices, BodyType.Static, "floor5_5", Game));
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(5, -6), 0.0f, new Vector3(4f, 0.2f, 1f), new VerticesRectangle(4f, .2f).Vertices, BodyType.Static, "floor5_6", Game));
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(-5, -10), 0.0f, new Vector3(4f, 0.2f, 1f), new VerticesRectangle(4f, .2f).Vertices, BodyType.Static, "floor5_7", Game));
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(0, -10), 0.0f, new Vector3(4f, 0.2f, 1f), new VerticesRectangle(4f, .2f).Vertices, BodyType.Static, "floor5_8", Game));
            // moving5_1 shares its start point with floor5_8 at (0, -10) but is 3.5 wide.
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(0, -10), 0.0f, new Vector3(3.5f, 0.2f, 1f), new VerticesRectangle(3.5f, .2f).Vertices, new Vector2(0,8), 1.0f, 80, "moving5_1", Game,1));
            
            // Eight 0.8 boxes stand on the top row of the grid, one unit apart from X = -5 to X =
            // 2.
            addEntity(new EModelWithPhysics("box", new Vector2(-5, -2), 0.0f, new Vector3(0.8f, 0.8f, 0.8f), new VerticesRectangle(0.8f, 0.8f).Vertices, BodyType.Dynamic, "box1f5", Game, -1));
            addEntity(new EModelWithPhysics("box", new Vector2(-4, -2), 0.0f, new Vector3(0.8f, 0.8f, 0.8f), new VerticesRectangle(0.8f, 0.8f).Vertices, BodyType.Dynamic, "box2f5", Game, -1));
            addEntity(new EModelWithPhysics("box", new Vector2(-3, -2), 0.0f, new Vector3(0.8f, 0.8f, 0.8f), new VerticesRectangle(0.8f, 0.8f).Vertices, BodyType.Dynamic, "box3f5", Game, -1));
            addEntity(new EModelWithPhysics("box", new Vector2(-2, -2), 0.0f, new Vector3(0.8f, 0.8f, 0.8f), new VerticesRectangle(0.8f, 0.8f).Vertices, BodyType.Dynamic, "box4f5", Game, -1));
            addEntity(new EModelWithPhysics("box", new Vector2(-1, -2), 0.0f, new Vector3(0.8f, 0.8f, 0.8f), new VerticesRectangle(0.8f, 0.8f).Vertices, BodyType.Dynamic, "box5f5", Game, -1));
            addEntity(new EModelWithPhysics("box", new Vector2(0, -2), 0.0f, new Vector3(0.8f, 0.8f, 0.8f), new VerticesRectangle(0.8f, 0.8f).Vertices, BodyType.Dynamic, "box6f5", Game, -1));
            addEntity(new EModelWithPhysics("box", new Vector2(1, -2), 0.0f, new Vector3(0.8f, 0.8f, 0.8f), new VerticesRectangle(0.8f, 0.8f).Vertices, BodyType.Dynamic, "box7f5", Game, -1));
            addEntity(new EModelWithPhysics("box", new Vector2(2, -2), 0.0f, new Vector3(0.8f, 0.8f, 0.8f), new VerticesRectangle(0.8f, 0.8f).Vertices, BodyType.Dynamic, "box8f5", Game, -1));

            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(5, -10), 0.0f, new Vector3(4f, 0.2f, 1f), new VerticesRectangle(4f, .2f).Vertices, BodyType.Static, "floor5_11", Game));
            // houseWidth - 3 gives a width of 15 for both the scale and the collision rectangle.
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(0, -15), 0.0f, new Vector3(houseWidth-3, 0.2f, 1f), new VerticesRectangle(houseWidth-3, .2f).Vertices, BodyType.Static, "floor5_10", Game));
            // Kept in a local, like boxGenerator5 and zombie1, because the checkpoint controller
            // needs this same instance. Its extra arguments are (0, -20), 0, 13 and a trailing 5.
            EPlatformWithPhysics movingFloor6 = new EPlatformWithPhysics("platform_test", new Vector2(-10, -10), 0.0f, new Vector3(2f, 0.2f, 1f), new VerticesRectangle(2, .2f).Vertices, new Vector2(0,-20f), 0f, 13f, "moving5_2", Game, 5);
            addEntity(movingFloor6);

            // The bottom floor at Y = -25 spans the full house width of 18.
            addEntity(new EPlatformWithPhysics("platform_test", new Vector2(0, -25), 0.0f, new Vector3(houseWidth, 0.2f, 1f), new VerticesRectangle(houseWidth, .2f).Vertices, BodyType.Static, "floor6_1", Game));
            // Placed at Y = -15 with a 17 x 0.1 span (houseWidth - 1). The numeric arguments 500,
            // 1, 1 and 100 are passed through as given.
            EBoxGenerator boxGenerator5 = new EBoxGenerator("crate", new Position(0, -15, 0), 500, 1, 1, new Vector2(houseWidth - 1, 0.1f), "boxgenerator", Game, 100);
            addEntity(boxGenerator5);
            // This 1.5 x 1.5 sensor at (2, -24) sits one unit above the bottom floor. Its second
            // argument, "startboxgenerating", differs from the "checkpoint" tag shared by the
            // three checkpoint sensors.
            addEntity(new ESensor("statrboxgeneratingSensor", "startboxgenerating", new VerticesRectangle(1.50f, 1.5f).Vertices, new Vector2(2, -24), Game));            
            addEntity(new EBear(new Vector2(7,-20), "bear6", Game));

            // zombie1 starts at (4, -15), the same height as the box generator.
            EZombie zombie1 = new EZombie(new PhysPosition(4, -15, 0), "zombie1", Game);
            addEntity(zombie1);

            // Must come after boxGenerator5, movingFloor6 and zombie1 are constructed, since it
            // receives those instances directly.
            lastCheckpointController = new LastCheckpointController(boxGenerator5, movingFloor6, zombie1); 
            #endregion

            // The player is added after all level geometry and before the camera, checkpoints,
            // front clouds and bars.
            EPlayer player = new EPlayer("player", Game);
            addEntity(player);

            // Replaces the scene camera. It needs the player instance, so this line cannot move
            // above the player's creation.
            MyGame.Scene.Camera = new Level1HouseCamera(player);

           //-------CHECKPOINTS
            addEntity(new ESensor("checkpoint1", "checkpoint", new VerticesRectangle(1.50f, 0.50f).Vertices, new Vector2(0, 16), Game));            
            // The three checkpoint sensors share the "checkpoint" tag and are stacked down the
            // house at Y = 16, 0 and -16. checkpoint2 is 2.5 wide and the other two are 1.5.
            addEntity(new ESensor("checkpoint2", "checkpoint", new VerticesRectangle(2.50f, 0.50f).Vertices, new Vector2(0, 0), Game));            
            addEntity(new ESensor("checkpoint3", "checkpoint", new VerticesRectangle(1.50f, 0.50f).Vertices, new Vector2(0, -16), Game));

            // Added after the player, whereas cloudsBack was added among the background entities.
            EClouds cloudsFront = new EClouds(10, "cloudsfront", Game);
            addEntity(cloudsFront);
            #region HEALTH BAR

            // The X position is measured from the right edge. On a 1280-pixel-wide screen the bar
            // starts at 1280 - 160 = 1120, with Y = 10 and 5 as the third argument.
            EHealthBar healthbar = new EHealthBar(((LucidGame)Game).settings.screenWidth - 160, 10, 5, "healthbar", Game);
            addEntity(healthbar);
            
            #endregion

            #region BEAR BAR

            // Uses fixed coordinates (30, 10) that do not depend on the screen width, unlike the
            // health bar.
            EBearBar bearbar = new EBearBar(30, 10, "bearbar", Game);
            addEntity(bearbar);
            #endregion


            #region DebugInfo
            // The debug overlay is created only when DebugView is on, and it receives this level
            // as an argument.
            if (((LucidGame)Game).DebugView)
            {
                EDebugInfo debugInfo = new EDebugInfo(new Vector2(20, 20), this, "debuginfo", Game);
                addEntity(debugInfo);
            }
            #endregion

            // These two calls run only after every entity, including the optional debug overlay,
            // has been added.
            ActiveEntities();
            loadPositions();

            // The song is loaded through the game's content manager and started here, so it begins
            // each time this level's content loads.
            MediaPlayer.Play(Game.Content.Load<Song>("Music/lvl1"));
            
            // Called last, after all level entities exist.
            base.LoadContent();
        }

        /// <summary>
        /// Adds nothing to the base initialization, since content is built in LoadContent.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Each frame this steps physics unless the level is being edited, checks Escape, fires
        /// triggers, then runs the base update.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // While isEdited is true the world is frozen, because nothing else in this method
            // advances it.
            if (!isEdited)
            {
                // The step is capped at 1/30 s. At 60 fps the 0.0167 s frame time passes through
                // unchanged, but a 0.1 s stall advances the world by only 0.0333 s, so the game
                // slows down instead of taking one large step.
                MyGame.Physics.World.Step(Math.Min((float)gameTime.ElapsedGameTime.TotalSeconds, (1f / 30f)));
            }

            //nahozeni game menu 
            if (Keyboard.GetState().IsKeyDown(Keys.Escape))
            {
                // Checked on every Update while the key is held, so ShowMenuInGame is called once
                // per frame until Escape is released.
                MyGame.LevelHandler.ShowMenuInGame();
            }

            // Runs after the physics step and before the base update, on every frame, including
            // while the level is being edited.
            TriggerHandler.FireTriggers();
            base.Update(gameTime);            
        }

        /// <summary>
        /// Wakes bodies only when switching to not-edited. Farseer lets resting bodies sleep, and a
        /// sleeping body is not moved by the step, so without this any body left asleep would stay
        /// frozen after editing. The base method runs in either case.
        /// </summary>
        protected override void modeChanged() {
            if (!isEdited)
            {
                foreach (Body body in MyGame.Physics.World.BodyList)
                    body.Awake = true;
            }
            base.modeChanged();
        }
    }
}
