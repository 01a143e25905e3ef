/*
 * Holds an inspector-editable list of node pairs, each linking one transform to the next.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoverJump : MonoBehaviour
{
	[System.Serializable]
	public class Node {
		public Transform thisNode;
		public Transform nextNode;
	}

	public List<Node> Nodes = new List<Node>();


}
