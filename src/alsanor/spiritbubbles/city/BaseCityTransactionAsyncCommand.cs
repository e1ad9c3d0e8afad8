/*
 * Wraps a city transaction in a coroutine that snapshots the player's coins and the city's
 * resources, lets a subclass run the actual change, and then acts only if the subclass left
 * WasSuccessful true. In that case it records the net change in coins, resources and boosts, sends
 * one city-transaction tracking event and saves user data. Subclasses supply the tracking name and
 * the transaction body, and may add tracking fields before it runs. _trackingData is shared
 * between those hooks and the final event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
	public abstract class BaseCityTransactionAsyncCommand : BaseAsyncCommand
	{
		[Inject]
		public CommandFactory _commandFactory{protected get; set;}

		[Inject]
		public ITrackingService _trackingService{private get; set;}

		[Inject]
		public CityModel _cityModel{protected get; set;}

		[Inject]
		public UserDataModel _userDataModel{protected get; set;}

		/// <summary>
		/// Filled only after a successful run, as coins after minus coins before; for example, 100
		/// before and 70 after gives -30.
		/// </summary>
		public int netCoins;
		public ResourceCollection netResources;
		/// <summary>
		/// Passed to tracking as it stands; nothing in this class adds to it.
		/// </summary>
		public List<Boost> boosts = new List<Boost>();

		protected Dictionary<string, object> _trackingData = new Dictionary<string, object>();

		public bool WasSuccessful
		{
			get;
			protected set;
		}

		public Coroutine ExecuteAsync(NodePath nodePath)
		{
			// Reset to true on every call, so a subclass only has to set it false on failure.
			WasSuccessful = true;
			return StartCoroutine(Run(nodePath));
		}

		protected abstract string GetTransactionNameForTracking();

		private IEnumerator Run(NodePath nodePath)
		{
			string transactionName = GetTransactionNameForTracking();
			SBDebug.AddBreadcrumb("City " + transactionName + " " + nodePath.ToString());
			int coinsBefore = _userDataModel.GetInventory().GetCoins();
			ResourceCollection resourcesBefore = _cityModel.GetResources();


			AddTrackingParametersBeforeTransaction (nodePath);
			yield return StartCoroutine(ExecuteTransactionAsync(nodePath));

			// A failed transaction is neither tracked nor saved.
			if (WasSuccessful)
			{
				int coinsAfter = _userDataModel.GetInventory().GetCoins();
				ResourceCollection resourcesAfter = _cityModel.GetResources();

				netCoins = coinsAfter - coinsBefore;
				netResources = new ResourceCollection(resourcesAfter);
				netResources.SubtractCollection(resourcesBefore);
				_trackingData["loc"] = nodePath.ToString();
				_trackingData["ta"] = transactionName;
				_trackingData["bldg_id"] = _cityModel.GetBuildingIdentifier(nodePath);

				TrackingService.AddNetCoinsToParameters(netCoins, _trackingData);
				TrackingService.AddNetResourcesToParameters(netResources, _trackingData);
				TrackingService.AddNetBoostsToParameters(boosts, _trackingData);

				_trackingService.TrackCityTransaction(_trackingData);

				_commandFactory.Get<SaveUserDataCommand>().Execute();
			}
		}

		protected virtual void AddTrackingParametersBeforeTransaction(NodePath nodePath) {}

		protected abstract IEnumerator ExecuteTransactionAsync(NodePath nodePath);
	}
}
