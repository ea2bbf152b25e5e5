/*
 * Holds a reward and its ordered list of parts, each with an installed flag. The list order is the
 * index that Reward uses to match parts with their image and slot arrays. Lookups by id take the
 * first match, so only the first of any duplicate ids is affected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace reading.Scripts.Models.Rewards
{
    public class RewardModel
    {
        public RewardModel(string id, string name, bool availableInLite, Vector2 contourSize)
        {
            AvailableInLite = availableInLite;
            ContourSize = contourSize;
            Id = id;
            Name = name;
            Parts = new List<RewardPart>();
        }

        public string Id { get; private set; }
        public string Name { get; private set; }
        public bool AvailableInLite { get; private set; }
        public List<RewardPart> Parts { get; private set; }
        public Vector2 ContourSize;

        public void AddPartInfo(string id, string imageName, int depth, Vector2 position)
        {
            var part = new RewardPart(id, imageName, depth, position);
            Parts.Add(part);
        }

        public void InstallPartWithId(string id)
        {
            // An unknown id is ignored without any message.
            var rewardPart = Parts.FirstOrDefault(part => part.Id == id);
            if (rewardPart != null)
                rewardPart.Install();
        }

        public bool Assembled
        {
            // Uses >=, so a reward with no parts counts as assembled.
            get { return InstalledPartsCount >= Parts.Count; }
        }

        public int InstalledPartsCount
        {
            get { return Parts.Count(rewardPart => rewardPart.IsInstalled); }
        }

        public bool PartAlreadyInstalled(string id)
        {
            var rewardPart = Parts.FirstOrDefault(part => part.Id == id);
            if (rewardPart != null)
                return rewardPart.IsInstalled;
            // An unknown id logs an error and returns true, so callers treat a missing part as
            // already installed.
            Debug.LogError("IsInstalledPartWithId : I can not find the part with Id " + id + " in rewardModel with id=" + Id);
            return true;
        }

        public void RemoveAllInstalledParts()
        {
            foreach (var part in Parts)
            {
                part.Deinstall();
            }
        }
    }

    /// <summary>
    /// One piece of a reward: image name, draw depth and position in contour units. Only its
    /// installed flag can change after it is built.
    /// </summary>
    public class RewardPart
    {
        public RewardPart(string id, string imageName, int depth, Vector2 position)
        {
            Id = id;
            ImageName = imageName;
            Depth = depth;
            Position = position;
            IsInstalled = false;
        }

        public string Id { get; private set; }
        public string ImageName { get; private set; }
        public int Depth { get; private set;}
        public Vector2 Position { get; private set; }
        public bool IsInstalled { get; private set; }

        public void Install()
        {
            IsInstalled = true;
        }

        public void Deinstall()
        {
            IsInstalled = false;
        }
    }
}
