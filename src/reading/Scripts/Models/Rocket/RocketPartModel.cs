/*
 * Immutable data for one rocket piece read from JSON: sequence id, image name, pixel size,
 * vertical position in the rocket, and the label's position as a fraction of its height.
 */
using UnityEngine;

namespace reading.Scripts.Models.Rocket
{
	public class RocketPartModel
	{
		public short SequenceId { get; private set; }
		public string ImageName { get; private set; }
		public Vector2 Size { get; private set; }
		public float PositionInRocket { get; private set; }
        public float LabelRelativePosition { get; private set; }

		public RocketPartModel(short sequenceId, string imageName, Vector2 size, float positionInRocket, float labelRelativePosition)
		{
			SequenceId = sequenceId;
			ImageName = imageName;
			Size = size;
			PositionInRocket = positionInRocket;
			LabelRelativePosition = labelRelativePosition;
		}
	}
}
