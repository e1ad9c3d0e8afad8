/*
 * Groups the signals that request scene transitions and report that a context finished loading.
 * ApplicationController listens to all five, and gameplay start data or results travel as
 * payloads.
 */
using Alsanor.Signals;
using System;

namespace alsanor.spiritbubbles.application {
    public class ApplicationSignals {
        public readonly Signal<String> contextFinishedLoading = new Signal<String>();
        public readonly Signal<GameplayStartParameters> loadGameplaySignal = new Signal<GameplayStartParameters>();
        public readonly Signal loadWorldHubSignal = new Signal();
        public readonly Signal<GameplayResultsParameters> loadCitySignal = new Signal<GameplayResultsParameters>();
        public readonly Signal loadListOfScreensSignal = new Signal();
    }
}
