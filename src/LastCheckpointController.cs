/*
 * Puts a fixed set of level objects back when the player dies. On each PlayerDeath trigger it
 * resets the box generator, returns the zombie to a set point and resets it, and moves the
 * platform back to its start point.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace Lucid0
{
    class LastCheckpointController
    {
        EBoxGenerator eBoxGenerator;
        EPlatformWithPhysics ePlatformWithPhysics;
        EZombie eZombie;

        public LastCheckpointController(EBoxGenerator eBoxGenerator, EPlatformWithPhysics ePlatformWithPhysics, EZombie eZombie)
        {
            this.eBoxGenerator = eBoxGenerator;
            this.ePlatformWithPhysics = ePlatformWithPhysics;
            this.eZombie = eZombie;

            TriggerHandler.Subscribe(TriggerType.PlayerDeath, death);
        }

        private void death(object sender, object args)
        {
            eBoxGenerator.Reset();
            // Both points are fixed in code, so each death restores the same layout.
            eZombie.SetPosition(new Position(7.0f, -23.43482f, 0f));
            eZombie.Reset();

            ePlatformWithPhysics.SetPosition(new Position(-7.44999f, -9.649999f, 0f));

        }
    }
}
