using MelriLor.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;

namespace MelriLor.Analytics
{
    public class UnityAnalyticsProvider : AnalyticsProvider
    {
        readonly Dictionary<string, string> keyReplacements = new Dictionary<string, string>();
        readonly HashSet<string> keysToSkip = new HashSet<string>() { "Receipt" };

        public UnityAnalyticsProvider()
        { }

        public override void ResumeSession()
        { }

        public override void PauseSession()
        { }

        public override void Send(AnalyticEvent analyticEvent)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();

            // replace keys with those required by unity
            foreach (var kv in analyticEvent.Attributes)
            {
                string nextKey = kv.Key;

                // don't send on some keys
                if (keysToSkip.Contains(nextKey))
                    continue;

                // Fix keys to remove restricted characters
                if (!keyReplacements.TryGetValue(kv.Key, out nextKey))
                {
                    nextKey = kv.Key;
                }

                parameters[nextKey] = kv.Value;
            }

            SendEventInternal(analyticEvent.Name, parameters);
        }

        public override void MonetisationEvent(string type, float price, string currency_code, string formatted_price, int quantity, Dictionary<Store.IAP.StoreAnalyticsKey, string> literalData)
        {
            string receipt;

            if (!literalData.TryGetValue(Store.IAP.StoreAnalyticsKey.Receipt, out receipt))
                receipt = null;

            string signature;

            if (!literalData.TryGetValue(Store.IAP.StoreAnalyticsKey.Signature, out signature))
                signature = null;

            var res = UnityEngine.Analytics.Analytics.Transaction(type, Convert.ToDecimal(price), currency_code, receipt, signature);

            if (res == AnalyticsResult.NotInitialized)
            {
                Singleton<Analytics>.Instance.StartCoroutine(ResendTransaction(type, price, currency_code, formatted_price, quantity, literalData));
            }

            ProcessResult("Unity.Transaction", res);
        }

        public override void SetUserID(string userId)
        {
            UnityEngine.Analytics.Analytics.SetUserId(userId);
        }

        public IEnumerator ResendTransaction(string type, float price, string currency_code, string formatted_price, int quantity, Dictionary<Store.IAP.StoreAnalyticsKey, string> literalData)
        {
            yield return new WaitForSeconds(1);
            MonetisationEvent(type, price, currency_code, formatted_price, quantity, literalData);
        }

        public IEnumerator ResendEvent(string name, Dictionary<string, object> parameters)
        {
            yield return new WaitForSeconds(1);
            SendEventInternal(name, parameters);
        }

        void SendEventInternal(string name, Dictionary<string, object> parameters)
        {
            var res = UnityEngine.Analytics.Analytics.CustomEvent(name, parameters);

            if (res == AnalyticsResult.NotInitialized)
            {
                Singleton<Analytics>.Instance.StartCoroutine(ResendEvent(name, parameters));
            }

            // process the result of the send internal call
            ProcessResult(name, res);
        }

        void ProcessResult(string name, AnalyticsResult result)
        {
            if (result != AnalyticsResult.Ok)
            {
                Log.Warning("[Unity Analytics] Failed to send event {0}, Error {1}", name, result);
            }
            else
            {
                Log.Debug("[Unity Analytics] Sent Event {0}", name);
            }
        }
    }
}
