/*
 * Tracks which cover the player is in and moves the player through a cover jump. JumpCover places
 * the CoverJump prefab's component at the player, facing the player's yaw, and sets InTransition.
 * Update then walks through its Nodes in order, moving the player from each node to its nextNode
 * over time. The first node whose nextNode is null ends the jump.
 */
using UnityEngine;

public class CoverManager : MonoBehaviour 
{
	public static CoverManager instance;

	public Cover currentCover;

	public GameObject CoverJumpPrefab;
	CoverJump currentCoverJump;
	CoverJump.Node currentNode;
	int jumpIndex;

	Transform player;

	Vector3 startPos = Vector3.zero;
	Vector3 endPos = Vector3.zero;
	
	public bool InTransition;

	float startTime;
	float journeyLength;
	float smooth = 2.0F;

	Quaternion targetRotation;
	float rotateSpeed = 3.0f;

	public void Init()
	{
		instance = this;
	}

	public void SetCover(Cover cover)
	{
		currentCover = cover;
		GameManager.instance.player.EnterCover();
	}

	/// <summary>
	/// Ignores any cover other than the current one, so leaving an old cover does not push the
	/// player out of a newer one.
	/// </summary>
	public void RemoveCover(Cover cover)
	{
		if(cover != currentCover)
			return;

		currentCover = null;
		GameManager.instance.player.ExitCover();
	}

	public void JumpCover()
	{
		player = GameManager.instance.player.transform;
		
		currentCoverJump = CoverJumpPrefab.GetComponent<CoverJump>();
		currentCoverJump.transform.position = player.position;
		currentCoverJump.transform.eulerAngles = new Vector3(0, player.eulerAngles.y,0);
		GameManager.instance.player.animationCharacter.JumpCover();

		// Starts at -1 because UpdatePoint increments before reading, so the first segment comes
		// from Nodes[0].
		jumpIndex = -1;

		currentNode = currentCoverJump.Nodes[0];
		UpdatePoint(currentNode);
		InTransition = true;
	}

	

	void Update()
	{
		if(InTransition)
		{
			// A zero-length segment skips MovePlayer, which would otherwise divide by a zero
			// journeyLength, and moves straight on to the next segment.
			if(endPos != startPos)
				MovePlayer();
			else
				UpdatePoint(currentNode);
		}
	}

	void MovePlayer()
	{
		// Distance moved = time * speed.
		float distCovered = (Time.time - startTime) * smooth;
		
		// Fraction of journey completed = current distance divided by total distance.
		float fracJourney = distCovered / journeyLength;
		
		// Set our position as a fraction of the distance between the markers.
		player.transform.position = Vector3.Lerp(startPos, endPos,fracJourney);

		// Within 0.05 units (0.0025 squared) the next segment starts. Lerp clamps at 1, so with
		// journeyLength 4 and smooth 2 the end is reached after 2 seconds.
		if((player.transform.position - endPos).sqrMagnitude < 0.0025f)
		{
			UpdatePoint(currentNode);
		}

		// Skipped at the end point, where LookRotation would get a zero vector.
		if(player.transform.position != endPos)
		{
			targetRotation = Quaternion.LookRotation(endPos - player.transform.position);
			
			float str = Mathf.Min(rotateSpeed * Time.deltaTime, 1);
			
			player.transform.rotation = Quaternion.Lerp(player.transform.rotation, targetRotation, str);
		}
	}

	void UpdatePoint(CoverJump.Node startNode)
	{
		jumpIndex++;

		currentNode = currentCoverJump.Nodes[jumpIndex];
		
		if(currentNode.nextNode == null)
		{
			EndJump();
			return;
		}

		startPos = currentNode.thisNode.transform.position;
		endPos = currentNode.nextNode.transform.position;

		startTime = Time.time;
		journeyLength = Vector3.Distance(startPos, endPos);
	}

	void EndJump()
	{
		InTransition = false;
	}
	
}
