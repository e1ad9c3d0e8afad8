/*
 * Holds the fixed attributes of one payment flow plus a step counter, and writes them as
 * parameters into tracking event dictionaries; each instance gets its own random id, shared by all
 * events of that flow.
 */
using System;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.application
{
    public class PaymentFlowTrackingData
    {
        public readonly string uuid;
        public readonly string flow;
        public readonly int coinsRequired;
        public readonly bool isExtendedLivesPurchase;
        public readonly string location;

        /// <summary>
        /// Starts at 0, grows by one per IncrementStepIndex call, and is sent as step_index.
        /// </summary>
        private int _stepIndex = 0;

        public PaymentFlowTrackingData(string flow, string location, int coinsRequired = 0, bool isExtendedLivesPurchase = false)
        {
            // Format "N" gives 32 hex digits without hyphens.
            this.uuid = Guid.NewGuid().ToString("N");
            this.flow = flow;
            this.location = location;
            this.coinsRequired = coinsRequired;
            this.isExtendedLivesPurchase = isExtendedLivesPurchase;
        }

        public void IncrementStepIndex()
        {
#pragma warning disable
            _stepIndex++;
        }
#pragma warning restore
        /// <summary>
        /// Overwrites these six keys if present; ext_lvs becomes 1 or 0, e.g. true gives 1.
        /// </summary>
        public void AddParametersToTrackingCall(Dictionary<string, object> data)
        {
            data["uuid"] = uuid;
            data["flow"] = flow;
            data["coins_req"] = coinsRequired;
            data["ext_lvs"] = isExtendedLivesPurchase ? 1 : 0;
            data["loc"] = location;
            data["step_index"] = _stepIndex;
        }

        public override string ToString()
        {
#pragma warning disable
            return string.Format("[PaymentFlowTrackingData] flow:{0}, location:{1}, coinsRequired:{2}, isExtendedLivesPuchase:{3} ",
                flow, location, coinsRequired, isExtendedLivesPurchase);
        }
    }
}
