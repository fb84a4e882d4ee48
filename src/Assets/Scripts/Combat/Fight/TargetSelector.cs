/*
 * Moves a target cursor over a grid two columns wide and three rows tall, where position p sits at
 * column p % 2 and row p / 2. getNextTarget rebuilds a static cache of occupied cells on every
 * call and steps one cell. If that cell is empty it moves to an occupied neighbour or, with at
 * most two targets, to the only other occupied cell. getNextCharacterTarget works on position
 * numbers directly. Both return a fighter position or -1.
 */
using UnityEngine;
using System.Collections.Generic;

// TargetSelector utilise une grille invisible de coordonnées virtuelles.
//
// Cette classe sert à récupérer l'index du prochain personnage cliqué en fonction de la direction choisie et de l'index du personnage cliqué
//
// Piste du labyrinthe :
//0  1
//2  3
//4  5
//

namespace fight
{
	public class TargetSelector 
	{
		/// <summary>
		/// Each entry holds column, row and the fighter's position in z; it is valid only after
		/// updatePosArray has run.
		/// </summary>
		private static List<Vector3> targetInArray;

		public static int getNextTarget(int currentTarget, int direction, List<GameObject> targetListStored)
		{
			updatePosArray(targetListStored);
			
			Vector2 currentPos = transformPosIntoArrayPos(currentTarget);
			Vector2 nextPos    = transformPosIntoArrayPos(currentTarget);
			
			// Directions 1 and -1 move along x, 2 and -2 along y; any other value leaves the cell
			// unchanged.
			if (direction == 1) {
				nextPos.x = nextPos.x+1;		
			}
			else if (direction == 2) {
				nextPos.y = nextPos.y+1;		
			}
			else if (direction == -1) {
				nextPos.x = nextPos.x-1;		
			}
			else if (direction == -2) {
				nextPos.y = nextPos.y-1;		
			}
			
			if (!isPosInArray(nextPos)) {
				//Out of boundaries
				return -1;
			}
			
			
			if (hasAMonsterAtPos (nextPos)) {
				return getPosWithArrayPosInList(nextPos);
			}
			
			// With more than two targets, an occupied neighbour of the new cell other than the
			// start cell is sought; otherwise the only other occupied cell is taken.
			if (targetListStored.Count > 2) {
				return getPosWithArrayPosInList( getAMonsterAdjacent(nextPos, currentPos) ) ;
			}
			
			return getPosWithArrayPosInList( getOnlyOtherPos(currentPos) );
		}

		public static int getNextCharacterTarget(int currentTarget, int direction, List<GameObject> targetListStored)
		{

			// The direction is added straight to the position, so ±1 changes column and ±2 changes
			// row; these checks stop ±1 from leaving the row.
			if (currentTarget % 2 == 0) // pair
			{
				if (direction == 1) // droite
				{
					Debug.Log("out of boundaries");
					return -1;
				}
			}
			else // impair
			{
				if (direction == -1) // gauche
				{
					Debug.Log("out of boundaries");
					return -1;
				}

			}






			// From 0, direction -1 would give -1, so it is mapped to 1 instead.
			if(currentTarget == 0 && direction == -1 && hasACharacterAtPos(1, targetListStored) )
			{
				return 1;
			}

			if( hasACharacterAtPos( currentTarget + direction, targetListStored) )
			{
				return currentTarget + direction;
			}

			// Example: from 1 with direction 1, positions 2, 4 and 6 are tried in that order.
			if(direction > 0) // mur droit
			{
				int newpos = currentTarget + direction + 2;
				if (hasACharacterAtPos(newpos, targetListStored)) 
				{
					return newpos;
				}
				
				newpos = currentTarget + direction + 4;
				if (hasACharacterAtPos(newpos, targetListStored)) 
				{
					return newpos;
				}
			}

			if(direction < 0) // mur gauche
			{
				// Example: from 2 with direction -1, positions 1, -1 and -3 are tried.
				int newpos = currentTarget + direction - 2;
				if (hasACharacterAtPos(newpos, targetListStored)) 
				{
					return newpos;
				}
				newpos = currentTarget + direction - 4;
				if (hasACharacterAtPos(newpos, targetListStored)) 
				{
					return newpos;
				}
			}

			Debug.LogError("POSITION NOT FOUND : "+currentTarget+" with direction : "+direction);
			return -1;

		}

		public static bool hasACharacterAtPos(int pos, List<GameObject> targetListStored)
		{

			foreach (GameObject target in targetListStored) 
			{
				if(target.GetComponent<Fighter>().position == pos)
				{
					return true;
				}
			}

			return false;
		}

		public static bool hasAMonsterAtPos(Vector2 pos)
		{
			foreach (Vector3 target in targetInArray) 
			{
				if((target.x == pos.x) && (target.y == pos.y) )
				{
					return true;
				}
				
			}
			
			return false;
		}

		public static void updatePosArray(List<GameObject> targetListStored)
		{
			targetInArray = new List<Vector3>();
			
			foreach (GameObject target in targetListStored) 
			{
				int posIndex = target.GetComponent<Fighter>().position;
				// Example: position 5 becomes (1, 2, 5).
				Vector3 newVec = new Vector3(posIndex % 2, posIndex / 2, posIndex);
				
				targetInArray.Add(newVec);
			}
			
			
		}

		public static Vector2 transformPosIntoArrayPos(int pos)
		{
			Vector2 newVec = new Vector2(pos%2,pos/2);
			return newVec;
		}

		public static int getPosWithArrayPosInList(Vector2 pos)
		{
			int newPos = -1;
			foreach (Vector3 target in targetInArray) 
			{
				if((target.x == pos.x) && (target.y == pos.y) )
				{
					// If several entries share a cell the last one wins; -1 is returned when none
					// match.
					newPos = Mathf.RoundToInt ( target.z); 
				}
				
			}
			
			return newPos;
		}

		public static bool isPosInArray(Vector2 pos)
		{
			// x max : 1
			// y max : 2
			if(pos.x<0f || pos.x>1f ){
				
				return false;
			}
			
			if(pos.y<0f || pos.y>2f ){
				
				return false;
			}
			
			return true;
			
		}

		/// <summary>
		/// Returns the cell of the last cached entry not at currentPos, or (-1, -1) when there is
		/// none.
		/// </summary>
		public static Vector2 getOnlyOtherPos(Vector2 currentPos)
		{
			Vector2 returnvec= new Vector2(-1f,-1f);

			foreach (Vector3 target in targetInArray) 
			{
				if((target.x != currentPos.x) || (target.y != currentPos.y) )
				{
					returnvec = new Vector2(target.x,target.y);
				}
			}
			
			return returnvec;
		}

		/// <summary>
		/// Neighbours are checked up, down, right, then left. The first occupied, in-grid one that
		/// is not the start cell wins; otherwise (-1, -1) is returned, which
		/// getPosWithArrayPosInList turns into -1.
		/// </summary>
		public static Vector2 getAMonsterAdjacent(Vector2 pos, Vector2 currentPos)
		{
			Vector2 testPosUp = pos;
			testPosUp.y= testPosUp.y-1;
			
			if( (testPosUp != currentPos) && isPosInArray(testPosUp) && hasAMonsterAtPos(testPosUp))
			{
				return testPosUp;
			}
			
			Vector2 testPosDown = pos;
			testPosDown.y= testPosDown.y+1;
			
			if( (testPosDown != currentPos) && isPosInArray(testPosDown) && hasAMonsterAtPos(testPosDown))
			{
				return testPosDown;
			}
			
			Vector2 testPosRight = pos;
			testPosRight.x= testPosRight.x+1;
			
			if( (testPosRight != currentPos) && isPosInArray(testPosRight) && hasAMonsterAtPos(testPosRight))
			{
				return testPosRight;
			}
			
			Vector2 testPosLeft = pos;
			testPosLeft.x= testPosLeft.x-1;
			
			if( (testPosLeft != currentPos) && isPosInArray(testPosLeft) && hasAMonsterAtPos(testPosLeft))
			{
				return testPosLeft;
			}

			return new Vector2(-1f,-1f);
		}


	}
}
