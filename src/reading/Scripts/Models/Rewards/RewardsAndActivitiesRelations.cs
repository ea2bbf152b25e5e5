using System;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Application;
using reading.Scripts.Pages;
using UnityEngine;

namespace reading.Scripts.Models.Rewards
{
    /// <summary>
    /// Maps each activity page to the reward piece ids its completion grants, with separate tables
    /// for full and lite builds.
    /// </summary>
    public static class RewardsAndActivitiesRelations
    {
        // Dictionary { activity class - pieces ids }
        private static readonly Dictionary<Type, List<string>> RewardPieceAndActivityRelationsLite = new Dictionary<Type, List<string>>
        {
            {typeof (LearnToBlendPage),     new List<string>(){1.ToString(), 2.ToString()}},
            {typeof (TryReadingPage),       new List<string>(){3.ToString(), 4.ToString()}},
            {typeof (MakeWordsPage),        new List<string>(){5.ToString(), 6.ToString()}}
        };

        private static readonly Dictionary<Type, List<string>> RewardPieceAndActivityRelations = new Dictionary<Type, List<string>>
        {
            {typeof (LearnToBlendPage),   new List<string>(){1.ToString()}},
            {typeof (TryReadingPage),     new List<string>(){2.ToString()}},
            {typeof (MakeWordsPage),      new List<string>(){3.ToString()}},
            {typeof (BaseballPage),       new List<string>(){4.ToString()}},
            {typeof (MagicForestPage),    new List<string>(){5.ToString()}},
            {typeof (RocketPage),         new List<string>(){6.ToString()}}
        };

        public static List<string> GetPieceIdByActivity(Type activityType)
        {
            // The table is picked on every call from the running app's version flag.
            var activityListForCurrentApp = ((Application) EntryPointBase.Current).IsFullVersion
                ? RewardPieceAndActivityRelations
                : RewardPieceAndActivityRelationsLite;
            
            if (activityListForCurrentApp.ContainsKey(activityType))
                return activityListForCurrentApp[activityType];

            // Unmapped activities return null, so callers must handle the case of no pieces.
            Debug.LogError("RewardsWorkshopPage - GetPieceIdByActivity: Unknown type " + activityType);
            return null;
        }
    }
}
