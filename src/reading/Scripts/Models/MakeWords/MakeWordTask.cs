/*
 * Pairs a word with the list of cubes used to build it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace reading.Scripts.Models.MakeWords
{
	public class MakeWordTask
	{
		public MakeWordTask ()
		{
		}

        public string Word { get; set; }

        public List<MakeWordCube> Cubes { get; set; }
	}
}
