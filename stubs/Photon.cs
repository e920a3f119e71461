// Stand-in for Photon Unity Networking (PUN). The views in this one process that share a viewID stand
// for the same object on the players in a room: an RPC reaches the others, and an owned view's
// serialized state reaches the copies it does not own. Alone, nothing arrives.
using System.Collections.Generic;
using UnityEngine;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView
		{
			get { return GetComponent<PhotonView>(); }
		}
	}
}

public enum PhotonTargets
{
	Others
}

public class PhotonMessageInfo
{
}

public class PhotonView : MonoBehaviour
{
	public bool isMine = true;
	public int viewID;

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		foreach (PhotonView view in Others(false))
		{
			foreach (Component script in view.gameObject.components.ToArray())
				Engine.Send(script, methodName, parameters);
		}
	}

	/// <summary>
	/// What the network does at its send rate: this view's scripts write their state, and every copy
	/// of this view that is not owned here reads it.
	/// </summary>
	public void SendSerializedState()
	{
		PhotonStream written = new PhotonStream(true, new List<object>());
		Engine.Send(gameObject.GetComponent<Photon.MonoBehaviour>(), "OnPhotonSerializeView", written, new PhotonMessageInfo());
		foreach (PhotonView view in Others(true))
			Engine.Send(view.gameObject.GetComponent<Photon.MonoBehaviour>(), "OnPhotonSerializeView", new PhotonStream(false, written.values), new PhotonMessageInfo());
	}

	private List<PhotonView> Others(bool notMineOnly)
	{
		List<PhotonView> others = new List<PhotonView>();
		foreach (PhotonView view in FindObjectsOfType<PhotonView>())
		{
			if (view != this && view.viewID == viewID && (!notMineOnly || !view.isMine))
				others.Add(view);
		}
		return others;
	}
}

public class PhotonStream
{
	public bool isWriting;
	internal List<object> values;
	private int next;

	internal PhotonStream(bool isWriting, List<object> values)
	{
		this.isWriting = isWriting;
		this.values = values;
	}

	public void Serialize(ref Vector3 value)
	{
		if (isWriting)
			values.Add(value);
		else
			value = (Vector3)values[next++];
	}

	public void Serialize(ref Quaternion value)
	{
		if (isWriting)
			values.Add(value);
		else
			value = (Quaternion)values[next++];
	}
}
