/*
 * Keeps an image name and a list of dialog lines read from a UTF-8 text file, one entry per line,
 * and hands the lines out in order through GetNextDialog.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.IO;

namespace Lucid0
{
    /*
     * Bizonyos helyeken megjelenő képek, messageek kezelésére szolgáló osztály.
     */ 
    public class StoryScreen
    {
        public string Image;
        
        //Messageket tároló lista.
        public List<string> Dialogs;

        //Melyik messagenél járunk.
        private int activeDialog;
        public StoryScreen(string image, string dialogsFile)
        {
            Dialogs = new List<string>();
            activeDialog = -1;
            Load(image, dialogsFile);
        }

        public string GetNextDialog()
        {
            activeDialog++;
            if (Dialogs.Count == activeDialog)
                return null;
            return Dialogs[activeDialog];
           
        }
        /// <summary>
        /// Lines are appended to Dialogs, and activeDialog is not reset.
        /// </summary>
        public void Load(string image, string dialogsFile)
        {
            Image = image;
            loadDialogsFromFile(dialogsFile);
        }

        private void loadDialogsFromFile(string dialogsFile)
        {
            try
            {
                using(StreamReader sr = new StreamReader(dialogsFile, Encoding.UTF8))
                {
                    String line;
                    while (!sr.EndOfStream)
                    {
                        line = sr.ReadLine();
                        Dialogs.Add(line);
                    }
                }
                     

            }
            catch (Exception e)
            {
                // A read failure is printed and not rethrown; any lines read before it stay in
                // Dialogs.
                Console.WriteLine("The file could not be read:");
                Console.WriteLine(e.Message);
            }
        }
    }
}
