/*
 * Maps an activity page type to the reward piece ids it awards. There is one table for the lite
 * version and one for the full version, and each call picks one from the running Application's
 * IsFullVersion.
 */
using System;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Application;
using reading.Scripts.Pages;
using UnityEngine;

namespace reading.Scripts.Models.Rewards
{
    public static class RewardsAndActivitiesRelations
    {
        // Dictionary { activity class - pieces ids }
        private static readonly Dictionary<Type, List<string>> RewardPieceAndActivityRelationsLite = new Dictionary<Type, List<string>>
        {
            {typeof (LearnToBlendPage),     new List<string>(){"1", "2"}},
            {typeof (TryReadingPage),       new List<string>(){"3", "4"}},
            {typeof (MakeWordsPage),        new List<string>(){"5", "6"}}
        };

        private static readonly Dictionary<Type, List<string>> RewardPieceAndActivityRelations = new Dictionary<Type, List<string>>
        {
            {typeof (LearnToBlendPage),   new List<string>(){"1"}},
            {typeof (TryReadingPage),     new List<string>(){"2"}},
            {typeof (MakeWordsPage),      new List<string>(){"3"}},
            {typeof (BaseballPage),       new List<string>(){"4"}},
            {typeof (MagicForestPage),    new List<string>(){"5"}},
            {typeof (RocketPage),         new List<string>(){"6"}}
        };

        public static List<string> GetPieceIdByActivity(Type activityType)
        {
            // The cast requires EntryPointBase.Current to be this program's Application.
            var activityListForCurrentApp = ((Application) EntryPointBase.Current).IsFullVersion
                ? RewardPieceAndActivityRelations
                : RewardPieceAndActivityRelationsLite;
            
            // Returns the stored list itself, so a caller that changes it changes the table.
            if (activityListForCurrentApp.ContainsKey(activityType))
                return activityListForCurrentApp[activityType];

            // An unknown type logs an error and returns null, which callers must handle.
            Debug.LogError("RewardsWorkshopPage - GetPieceIdByActivity: Unknown type " + activityType);
            return null;
        }
    }
}
