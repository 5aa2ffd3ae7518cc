using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Lucid0
{
   /*
     *   Küldő entity-ktől jött információk feldolgozására használjuk. Ezt kapják meg a process metódussal a fogadó entity-k. 
     *   A fogadó objektumban kell, hogy legyen egy Process metódus aminek egy ilyen Trigger tipusú paramétere van.
     */
    public class Trigger
    {
        //A legfőbb paraméter ez dönti el, hogy a fogadó entity mit kezdjen a kapott Trigger-rel.
        public TriggerType Type;
        //Küldő entity.
        public object Sender;
        /// <summary>
        /// Extra payload whose meaning depends on Type; the receiver must cast it.
        /// </summary>
        public object Args;

        public Trigger(object sender, TriggerType type, object args)
        {
            Type = type;
            Sender = sender;
            Args = args;
        }
    }
}
