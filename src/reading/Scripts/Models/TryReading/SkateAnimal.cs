/*
 * Holds an animal's name and builds its image and sound resource names by wrapping the name in
 * fixed prefixes and suffixes. For example, "cat" gives "image_head_cat_al" and
 * "act2/word_head_cat".
 */
using System;

namespace reading.Scripts.Models.TryReading
{
    public class SkateAnimal
    {
        public SkateAnimal(string name)
        {
            // Rejects null, empty and whitespace-only names, putting the given name in the
            // message.
            if(!string.IsNullOrEmpty(name) && name.Trim().Length != 0)
                Name = name;
            else        
                throw new ArgumentException("Attention! Wrong name of animal! " + name);
        }

        public string Name { get; private set; }

        public string GetHeadImageName()
        {
            return "image_head_" + Name + "_al";
        }

        public string GetHelmetCaptionImageName()
        {
            return "image_helmet_" + Name + "_al";
        }

        public string GetOnSkateImageName()
        {
            return "image_skate_" + Name + "_al";
        }

        public string GetInHelmetImageName()
        {
            return "image_skate_helmet_" + Name + "_al";
        }

        /// <summary>
        /// Yields the same string HelmetsLayout builds when the skate is tapped.
        /// </summary>
        public string GetSoundName()
        {
            return "act2/word_head_" + Name;
        }

        public string GetInHelmetSoundName()
        {
            return "act2/word_helmet_" + Name;
        }

    }
}
