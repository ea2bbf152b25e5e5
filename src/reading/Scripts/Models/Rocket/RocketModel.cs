/*
 * Holds one rocket layout as parsed from JSON: its id, its ignition height as a fraction of base
 * height, the base piece and the other pieces. GetSortedByHeightPieces returns a copy of the
 * non-base pieces ordered by ascending Size.y, leaving the original list untouched.
 */
using System.Collections.Generic;
using UnityEngine;

namespace reading.Scripts.Models.Rocket
{
    public class RocketModel
	{
		public string Id { get; private set; }
		public float IgnitionPositionY { get; private set; }
		public List<RocketPartModel> PiecesWithoutBase { get; private set; }
		public RocketPartModel Base { get; private set; }

		public RocketModel(string id, float ignitionPosition)
		{
			Id = id;
			PiecesWithoutBase = new List<RocketPartModel>();
			IgnitionPositionY = ignitionPosition;
		}

		public void AddPartInfo(short sequenceId, string imageName, Vector2 size, float positionInRocket, float labelRelativePosition)
		{
			PiecesWithoutBase.Add(new RocketPartModel(sequenceId, imageName, size, positionInRocket, labelRelativePosition));
		}

		public void AddBase(string imageName, Vector2 size, float labelRelativePosition)
		{
		    Base = new RocketPartModel(0, imageName, size, 0, labelRelativePosition);
		}

		public List<RocketPartModel> GetSortedByHeightPieces()
		{
			var sortedCopyList = new List<RocketPartModel>(PiecesWithoutBase);
			// The comparer never returns 0, so pieces of equal height come out in no fixed order.
			sortedCopyList.Sort((part1, part2) => part1.Size.y < part2.Size.y ? -1 : 1);
			return sortedCopyList;
		}
	}
}
