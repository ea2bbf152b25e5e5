/*
 * Holds the letters for one cube: three side faces, plus the Answer shown on the front.
 */
using UnityEngine;

namespace reading.Scripts.Models.MakeWords
{
	public class MakeWordCube
	{
		public MakeWordCube ()
		{
		}

        public char Left { get; set; }

        public char Right { get; set; }

        public char Back { get; set; }

        public char Answer { get; set; }
	}
}
