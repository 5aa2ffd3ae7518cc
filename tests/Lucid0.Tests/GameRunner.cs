using System;
using System.Linq;
using System.Reflection;
using Lucid0;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lucid0.Tests
{
    /// <summary>
    /// Runs the real game headless (under Xvfb, OpenAL's null output) frame by frame.
    /// </summary>
    public sealed class GameRunner : IDisposable
    {
        public LucidGame Game { get; private set; }

        public GameRunner()
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            // A new game starts with no level's subscriptions, as a level start leaves it.
            TriggerHandler.ClearTriggerHandler();
            // Models cached by an earlier game belong to its disposed graphics device.
            ((System.Collections.IDictionary)typeof(ModelManager).GetField("models", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
            Game = new LucidGame();
            Game.RunOneFrame();
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // One update a frame: time spent loading a level is not caught up in extra updates.
                Game.ResetElapsedTime();
                Game.RunOneFrame();
            }
        }

        public void Dispose()
        {
            // A song still playing keeps its OpenAL source busy for the next game's song.
            Microsoft.Xna.Framework.Media.MediaPlayer.Stop();
            Game.Dispose();
        }

        /// <summary>Začít hrát, then Level 1, as the main menu runs them; returns the story's screen.</summary>
        internal EStoryScreen StartStory()
        {
            EMenu eMenu = (EMenu)Game.Components.OfType<Menu>().Single().Entities.Single();
            Field<LMenu>(eMenu, "lMenu1").DoAction();
            Field<LMenu>(eMenu, "lMenu2").DoAction();
            Frames(1);
            return (EStoryScreen)Game.Components.OfType<Story1>().Single().Entities.Single();
        }

        /// <summary>Reads a private field of the game's own classes.</summary>
        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        /// <summary>Calls a private method of the game's own classes.</summary>
        public static object Call(object owner, string name, params object[] args)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (method != null)
                    return method.Invoke(owner, args);
            }
            throw new MissingMethodException(owner.GetType().Name, name);
        }
    }
}
