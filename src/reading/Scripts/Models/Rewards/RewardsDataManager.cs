/*
 * Builds the toy catalogue from the "Rewards" text asset and restores progress from three option
 * strings. The garage is a list of ids whose toys all get every part installed. The toy being
 * built is "id:part,part". The workshop toy is a single id, or null. Every change calls Save,
 * which writes all three strings back in the same format the constructor reads. Catalogue order
 * matters: SerialIndexOfReward and MakeGarageAlmostFull both use it.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D.Application;
using Boomlagoon.JSON;
using UnityEngine;

namespace reading.Scripts.Models.Rewards
{
    /// <summary>
    /// The toy catalogue (the "Rewards" data file) and the player's progress with it: the toy being
    /// built and its installed parts (RewardsAssembleInfo, "id:part,part"), the assembled toys in
    /// the garage (RewardsGarageList, "id,id") and the toy shown in the workshop.
    /// </summary>
    public class RewardsDataManager
    {
        /// <summary>
        /// Cached per options object and rebuilt as needed in Instance.
        /// </summary>
        private static RewardsDataManager _instance;
        private readonly OptionsProvider _options;
        private RewardModel _currentReward;
        private RewardModel _rewardInWorkshop;

        /// <summary>The manager of the running application's settings.</summary>
        public static RewardsDataManager Instance
        {
            get
            {
                // A new options object replaces the instance, and with it the catalogue and
                // progress loaded from that object.
                if (_instance == null || _instance._options != Application.AppOptions)
                    _instance = new RewardsDataManager(Application.AppOptions);
                return _instance;
            }
        }

        private RewardsDataManager(OptionsProvider options)
        {
            _options = options;
            RewardsToSelect = LoadCatalogue();
            Garage = new List<RewardModel>();
            // Empty entries are skipped, so null or "" gives an empty garage. A garage toy counts
            // as assembled, so all of its parts are installed.
            foreach (var id in (_options.RewardsGarageList ?? "").Split(',').Where(id => id != ""))
            {
                var toy = Find(id);
                foreach (var part in toy.Parts) part.Install();
                Garage.Add(toy);
            }
            // Example: "car:wheel,door" splits into "car" and "wheel,door". Save always writes the
            // colon when it writes an id.
            var assembleInfo = (_options.RewardsAssembleInfo ?? "").Split(':');
            if (assembleInfo[0] != "")
            {
                _currentReward = Find(assembleInfo[0]);
                foreach (var partId in assembleInfo[1].Split(',').Where(id => id != "")) _currentReward.InstallPartWithId(partId);
            }
            if (_options.RewardInWorkshopId != null) _rewardInWorkshop = Find(_options.RewardInWorkshopId);
        }

        private static RewardModel[] LoadCatalogue()
        {
            var rewards = new List<RewardModel>();
            var text = EntryPointBase.ResourcesLoader.Load<TextAsset>("Rewards");
            // Each toy has id, name, availableInLite, contourSize [w, h] and parts, where each
            // part has id, image, depth and position [x, y].
            foreach (JSONValue toy in JSONArray.Parse(text.text))
            {
                var size = toy.Obj["contourSize"].Array;
                // Only the number 1 makes a toy available in the lite build; any other number
                // counts as false.
                var model = new RewardModel(toy.Obj["id"].Str, toy.Obj["name"].Str, toy.Obj["availableInLite"].Number == 1,
                    new Vector2((float) size[0].Number, (float) size[1].Number));
                foreach (JSONValue part in toy.Obj["parts"].Array)
                {
                    var position = part.Obj["position"].Array;
                    model.AddPartInfo(part.Obj["id"].Str, part.Obj["image"].Str, (int) part.Obj["depth"].Number,
                        new Vector2((float) position[0].Number, (float) position[1].Number));
                }
                rewards.Add(model);
            }
            return rewards.ToArray();
        }

        private RewardModel Find(string id)
        {
            // First throws InvalidOperationException when no toy has that id, so every stored id
            // must be in the catalogue.
            return RewardsToSelect.First(model => model.Id == id);
        }

        public RewardModel[] RewardsToSelect { get; private set; }
        public List<RewardModel> Garage { get; private set; }

        /// <summary>The toy being built; null when none is chosen.</summary>
        public RewardModel CurrentReward
        {
            get { return _currentReward; }
        }

        public string CurrentRewardId
        {
            set
            {
                // Null clears the current toy; any other id must exist. Either way, the change is
                // saved at once.
                _currentReward = value == null ? null : Find(value);
                Save();
            }
        }

        public RewardModel RewardInWorkshop
        {
            get { return _rewardInWorkshop; }
            set
            {
                _rewardInWorkshop = value;
                Save();
            }
        }

        public bool IsGarageEmpty
        {
            get { return Garage.Count == 0; }
        }

        public bool IsGarageFull
        {
            // The garage never holds the same toy twice through AddCurrentToyToGarage, so this
            // count marks a full garage.
            get { return Garage.Count == RewardsToSelect.Length; }
        }

        public void AttachNewPart(string partId)
        {
            // Needs a current toy to be chosen.
            _currentReward.InstallPartWithId(partId);
            Save();
        }

        /// <summary>The toy's place in the catalogue, from 0.</summary>
        public int SerialIndexOfReward(string rewardId)
        {
            // Returns -1 when the id is not in the catalogue.
            return System.Array.FindIndex(RewardsToSelect, model => model.Id == rewardId);
        }

        public void AddCurrentToyToGarage()
        {
            // Adding the same toy again changes nothing, but the state is still saved.
            if (!Garage.Contains(_currentReward)) Garage.Add(_currentReward);
            Save();
        }

        /// <summary>The finished toy leaves the workshop's bench: no toy is being built any more.</summary>
        public void RemoveRewardFromWorkshop()
        {
            // The toy's parts and its garage entry stay as they are; only the toy being built is
            // cleared.
            _currentReward = null;
            Save();
        }

        public void ClearCurrentRewardsAssemble()
        {
            // The toy stays current with no parts installed.
            if (_currentReward != null) _currentReward.RemoveAllInstalledParts();
            Save();
        }

        /// <summary>Cheat: every toy but the last is assembled and in the garage.</summary>
        public void MakeGarageAlmostFull()
        {
            Garage.Clear();
            // With 5 toys, the first 4 are assembled. An empty catalogue adds nothing.
            foreach (var model in RewardsToSelect.Take(RewardsToSelect.Length - 1))
            {
                foreach (var part in model.Parts) part.Install();
                Garage.Add(model);
            }
            Save();
        }

        public void ResetAllRewards()
        {
            foreach (var model in RewardsToSelect) model.RemoveAllInstalledParts();
            Garage.Clear();
            _currentReward = null;
            _rewardInWorkshop = null;
            Save();
        }

        private void Save()
        {
            // Example: a garage of car and plane saves as "car,plane", and a current car with only
            // its wheel installed saves as "car:wheel".
            _options.RewardsGarageList = string.Join(",", Garage.Select(model => model.Id));
            _options.RewardsAssembleInfo = _currentReward == null ? null
                : _currentReward.Id + ":" + string.Join(",", _currentReward.Parts.Where(p => p.IsInstalled).Select(p => p.Id));
            _options.RewardInWorkshopId = _rewardInWorkshop == null ? null : _rewardInWorkshop.Id;
        }
    }
}
