/*
 * A MonoBehaviour with an empty body; it adds no fields or behaviour.
 */
using System.Threading;
using Newtonsoft.Json;
using UnityEngine;
using CancellationToken = System.Threading.CancellationToken;

public class RemoteConnection : MonoBehaviour {
}
