/*
 * Supplies each round's word pairs and rocket layout. The constructor parses the "Rockets" JSON
 * resource once. NewRoundTask moves cyclically through both the task list and the rocket list, and
 * picks up to three random pairs. The Suffixes, Prefixes, SuffixPrefixPairs and CurrentModel
 * properties read state that exists only after the first NewRoundTask call, since both indexes
 * start at -1.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D;
using Assets.CyneTec.Unity3D.StandardClassesExtended;
using Boomlagoon.JSON;
using UnityEngine;
using Assets.CyneTec.Unity3D.Application;

namespace reading.Scripts.Models.Rocket
{
	public class RocketDataManager
	{
		readonly List<List<SuffixPrefixPair>> _tasksList = ListWords.RocketTaskList;
		private readonly int _tasksCount;
		/// <summary>
		/// Starts at -1 so the first NewRoundTask selects task 0.
		/// </summary>
		private int _taskIndex = -1;
		private List<SuffixPrefixPair> _currentTask;
		private RocketModel[] _rocketShips;
		private int _rocketShipIndex = -1;
		private int _rocketShipsCount;
		private const string RocketDataFilename = "Rockets";

		public string[] Suffixes { get { return _currentTask.Select(pair => pair.Suffix).ToArray(); } }
		public string[] Prefixes { get { return _currentTask.Select(pair => pair.Prefix).ToArray();} }
		public SuffixPrefixPair[] SuffixPrefixPairs { get { return _currentTask.ToArray(); } }
		public RocketModel CurrentModel { get { return _rocketShips[_rocketShipIndex]; } }

		public RocketDataManager()
		{
			_tasksCount = _tasksList.Count;
			ParseDataFile();
		}

		public void NewRoundTask()
		{
			_taskIndex++;
			// Wraps around: with 4 tasks the index runs 0, 1, 2, 3, 0.
			if(_taskIndex >= _tasksCount)
				_taskIndex = 0;

			// Copied before shuffling, so the shared list keeps its order. Take(3) yields fewer
			// pairs if the task has fewer.
			_currentTask = new List<SuffixPrefixPair>(_tasksList[_taskIndex]);
			_currentTask.Shuffle();
			_currentTask = _currentTask.Take(3).ToList();

			_rocketShipIndex++;
			if(_rocketShipIndex >= _rocketShipsCount)
				_rocketShipIndex = 0;
		}

		private void ParseDataFile()
		{
			var file = EntryPointBase.ResourcesLoader.Load<TextAsset>(RocketDataFilename);
			var list = JSONArray.Parse(file.text);
			_rocketShipsCount = list.Length;
			_rocketShips = new RocketModel[_rocketShipsCount];

			for(int rocketIndex = 0; rocketIndex < list.Length; rocketIndex++)
			{
				var item = list[rocketIndex].Obj;
				var preparedId = item["id"].Str;
				var ignitionPosition = (float)item["ignitionRelativePositionYInBase"].Number;
				_rocketShips[rocketIndex] = new RocketModel(preparedId, ignitionPosition);
				var pieces = item["pieces"].Array;
				// Non-base pieces get sequenceIndex − 1, so with the base first in "pieces" the
				// rest get 0, 1, 2. Where the base appears in the array shifts every later
				// SequenceId.
				short sequenceIndex = 0;
				foreach(JSONValue json in pieces)
				{
					var image = json.Obj["image"].Str;
					var size = new Vector2((float)json.Obj["size"].Array[0].Number, (float)json.Obj["size"].Array[1].Number);
					var relativePosition = (float)json.Obj["positionYInRocket"].Number;
                    var labelRelativePosition = (float)json.Obj["labelRelativePosition"].Number;
					if(image == "base")
						_rocketShips[rocketIndex].AddBase(image, size, labelRelativePosition);
					else
						_rocketShips[rocketIndex].AddPartInfo((short)(sequenceIndex - 1), image, size, relativePosition, labelRelativePosition);

					sequenceIndex++;
				}
			}
		}

		/// <summary>
		/// Shuffles a copy, so Suffixes keeps the order of the current task.
		/// </summary>
		public string[] GetShuffledSuffixes()
		{
			var suffixes = new List<string>(Suffixes);
			suffixes.Shuffle();
			return suffixes.ToArray();
		}

		public string[] GetShuffledPrefixes()
		{
			var prefixes = new List<string>(Prefixes);
			prefixes.Shuffle();
			return prefixes.ToArray();
		}
	}
}
