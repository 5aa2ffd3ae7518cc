/*
 * Caches content-pipeline models by name under the Models folder. Game must be assigned before the
 * first LoadModel call, which throws otherwise. Each name is loaded once, and later calls return
 * the same Model instance.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Lucid0
{
    static public class ModelManager
    {
        static Dictionary<string, Model> models = new Dictionary<string, Model>();
        static public Game Game = null;
        static String modelPath = "Models/";

        static public Model LoadModel(String name)
        {
            if (Game == null)
                throw new Exception("ModelManager is not initialized");

            if(!models.ContainsKey(name))
                models[name] = Game.Content.Load<Model>(modelPath + name);

            return models[name];
        }
    }
}
