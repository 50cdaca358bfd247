/*
 * Runs the order display for goal-based levels. It keeps a working copy of the level's goals: the
 * first three show as customer orders, and goals four to six show as upcoming orders on a side
 * board. Board events are matched against the three active goals, and each event credits at most
 * one goal. The returned CollectionResponse points at that goal's order. After a move sequence,
 * HandleGoalCompletions removes finished goals and shifts, fades or creates order views so order
 * slot i shows goals[i] and upcoming slot k shows goals[k + 3]. It wins the level once the list is
 * empty.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using TMPro;

public class GameTopPanel : TopPanel {
	
	// A list of goals, the first (up to) three are visualized instead of the upcoming (if there are > 3 goals), this just queues the goals not shown

	protected override void Init() {

		// clone the goals so that they aren't reference types
		goals = new List<BaklavaGoal>(levelData.goals);
		// Each element is cloned, not just the list, so collection progress is kept in these
		// copies rather than in the goal objects held by levelData.
		for (int i = 0; i < goals.Count; i++) {
			goals[i] = goals[i].Clone();
		}

		orders = new CustomerOrder[3];
		nextOrders = new UpcomingOrder[3];

		// Placeholders only mark positions and are hidden. Clones made from them afterwards start
		// inactive, which is why PrepareOrder activates each one.
		foreach (GameObject order in orderPlaceholders) {
			order.SetActive(false);
		}

		foreach (GameObject upcoming in nextPlaceholders) {
			upcoming.SetActive(false);
		}

		// setup orders
		int numGoals = goals.Count;
		int numOrders = Mathf.Min(numGoals, 3);
		for (int i = 0; i < numOrders; i++) {
			// Every order is cloned from placeholder 0 and then moved onto placeholder i by
			// PrepareOrder.
			orders[i] = ((GameObject)Instantiate(orderPlaceholders[0])).GetComponent<CustomerOrder>();
			PrepareOrder(orders[i], orderPlaceholders[i], goals[i]);
		}

		// With fewer than three goals, the orders are moved off their placeholder slots to the
		// positions from SpecialPositionForOrder.
		if (numOrders < 3) {
			if (numOrders == 2) {
				orders[0].transform.position = SpecialPositionForOrder(2, 0);
				orders[1].transform.position = SpecialPositionForOrder(2, 1);
			}
			else {
				orders[0].transform.position = SpecialPositionForOrder(1, 0);
			}
		}

		// calculate number of orders to in the Next box (0,1,2,3)
		int numUpcoming = Mathf.Min(numGoals - 3, 3);
		// numUpcoming is goals.Count - 3 capped at 3. It is negative for fewer than three goals,
		// so the loop is skipped; with 7 goals it is 3, showing goals 3 to 5.
		for (int i = 0; i < numUpcoming; i++) {
			nextOrders[i] = ((GameObject)Instantiate(nextPlaceholders[0])).GetComponent<UpcomingOrder>();
			PrepareOrder(nextOrders[i], nextPlaceholders[i], goals[i + 3] as CollectionGoal);
		}

		// The board is shown only when at least one goal is queued.
		if (numUpcoming <= 0) {
			upcomingOrdersBoard.SetActive(false);
		}
		else {
			upcomingOrdersBoard.SetActive(true);
		}
	}

	/// <summary>
	/// Only the displayed goals are asked; a queued goal cannot request a cookie until it moves up
	/// into an order slot.
	/// </summary>
	public override bool ShouldAddCookie() {
		int start = Mathf.Min(goals.Count, 3);
		for (int i = 0; i < start; i++) {
			if (goals[i].ShouldAddCookie() == true) {
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// Goals are tried in slot order, so when two active goals accept the tile, the leftmost one
	/// still needing items takes it. The break keeps it to one credit. DidCollect runs when the
	/// tile is noted, while the order's HandlePieceCollected only runs through the response
	/// callback, whenever the caller raises it.
	/// </summary>
	public override CollectionResponse NoteClearedTile(GameItem aTile) {
		Tile tile = (Tile)aTile;
		CollectionResponse response = new CollectionResponse();
		response.collected = false;

		int numActiveGoals = Mathf.Min(3, goals.Count);
		for (int i = 0; i < numActiveGoals; i++) {
			BaklavaGoal goal = goals[i];
			if (goal.itemsToCollect > 0 && goal.AcceptsTile(tile) == true) {
				response.collected = true;
				response.collectionTarget = orders[i].transform.position;
				response.CollectedCallback += orders[i].HandlePieceCollected;
				goal.DidCollect();
				break;
			}
		}

		// Stats are recorded whether or not a goal took the tile.
		levelStats.RecordTileCollected(tile);

		return response;
	}

	/// <summary>
	/// Same first-match rule as NoteClearedTile, using AcceptsPiece; collectionType is not
	/// consulted here.
	/// </summary>
	public override CollectionResponse NoteCollectedPiece(GameItem aPiece, Baklava.CollectionType collectionType) {
		Piece piece = (Piece)aPiece;
		CollectionResponse response = new CollectionResponse();
		response.collected = false;

		int numActiveGoals = Mathf.Min(3, goals.Count);
		for (int i = 0; i < numActiveGoals; i++) {
			BaklavaGoal goal = goals[i];
			if (goal.itemsToCollect > 0 && goal.AcceptsPiece(piece) == true) {
				response.collected = true;
				response.collectionTarget = orders[i].transform.position;
				response.CollectedCallback += orders[i].HandlePieceCollected;
				goal.DidCollect();
				break;
			}
		}

		levelStats.RecordPieceCollected(piece);

		return response;
	}

	/// <summary>
	/// Same first-match rule, using AcceptsToast; nothing is written to levelStats here.
	/// </summary>
	public override CollectionResponse NoteCollectedToast (GameObject toast) {
		CollectionResponse response = new CollectionResponse();
		response.collected = false;

		int numActiveGoals = Mathf.Min(3, goals.Count);
		for (int i = 0; i < numActiveGoals; i++) {
			BaklavaGoal goal = goals[i];
			if (goal.itemsToCollect > 0 && goal.AcceptsToast(toast) == true) {
				response.collected = true;
				response.collectionTarget = orders[i].transform.position;
				response.CollectedCallback += orders[i].HandlePieceCollected;
				goal.DidCollect();
				break;
			}
		}
		
		return response;
	}

	/// <summary>
	/// Unlike tiles and pieces, the flight target is the order's TargetPosition() rather than its
	/// transform position.
	/// </summary>
	public override CollectionResponse NoteCollectedBottle(Bottle bottle) {
		CollectionResponse response = new CollectionResponse();
		response.collected = false;
		
		int numActiveGoals = Mathf.Min(3, goals.Count);
		for (int i = 0; i < numActiveGoals; i++) {
			BaklavaGoal goal = goals[i];
			if (goal.itemsToCollect > 0 && goal.AcceptsBottle(bottle) == true) {
				response.collected = true;
				response.collectionTarget = orders[i].TargetPosition();
				response.CollectedCallback += orders[i].HandlePieceCollected;
				goal.DidCollect();
				break;
			}
		}

		return response;
	}

	/// <summary>
	/// Matched the same way as bottles, with AcceptsSlice and the order's TargetPosition().
	/// </summary>
	public override CollectionResponse NoteCollectedPizzaSlice(PizzaSlice aSlice){
		CollectionResponse response = new CollectionResponse();
		response.collected = false;
		
		int numActiveGoals = Mathf.Min(3, goals.Count);
		for (int i = 0; i < numActiveGoals; i++) {
			BaklavaGoal goal = goals[i];
			if (goal.itemsToCollect > 0 && goal.AcceptsSlice(aSlice) == true) {
				response.collected = true;
				response.collectionTarget = orders[i].TargetPosition();
				response.CollectedCallback += orders[i].HandlePieceCollected;
				goal.DidCollect();
				break;
			}
		}
		
		return response;
	}

	/// <summary>
	/// Searches the whole list, queued goals included, and returns an empty list when none match.
	/// </summary>
	public override List<BaklavaGoal> GetGoalsWithType(GoalType goalType) {
		List<BaklavaGoal> list = new List<BaklavaGoal>();
		foreach (BaklavaGoal goal in goals) {
			if (goal.goalType == goalType) {
				list.Add (goal);
			}
		}
		return list;
	}

	/// <summary>
	/// orderMapping holds one entry per slot (0-2 orders, 3-5 upcoming). Each entry is the
	/// pre-removal index into goals of the goal the slot should show next, or -1 for none. Views
	/// are moved, faded or created to match, and only then are completed goals removed from the
	/// list.
	/// </summary>
	protected override void HandleGoalCompletions() {
		List<BaklavaGoal> toRemove = new List<BaklavaGoal>(3);
		// Zero here only means the slot's goal is not complete; the loop below turns each entry
		// into a goal index.
		int[] orderMapping = new int[6];
		for (int i = 0; i < 6; i++) {
			orderMapping[i] = 0;
		}

		int numActiveGoals = Mathf.Min(3, goals.Count);
		int numOrders = numActiveGoals;

		for (int i = 0; i < numActiveGoals; i++) {
			BaklavaGoal goal = goals[i];
			
			// Only the three active goals can complete, so only slots 0-2 can be marked -1 here.
			if (goal.IsComplete() == true) {
				toRemove.Add(goal);
				orderMapping[i] = -1;
				levelStats.RecordOrderCompleted(goal);
			}
		}

		int numRemainingGoals = goals.Count - toRemove.Count;
		// Indices from 6 upward name goals beyond the six shown. They are handed out in order when
		// no slot to the right can fill a gap.
		int startSlotForNewOrders = 6;
		// Each empty slot takes the content of the next non-empty slot to its right, leaving that
		// one empty in turn, so goals shift left. Example with 5 goals and goal 1 complete:
		// [0,-1,0,0,0,0] becomes [0,2,3,4,-1,-1]. Slot 4 first gets 5 and slot 5 gets 6, and both
		// are cleared because they are not below goals.Count.
		for (int i = 0; i < 6; i++) {
			if (orderMapping[i] == -1) {
				for (int j = i + 1; j < 6; j++) {
					if (orderMapping[j] != -1) {
						orderMapping[i] = j;
						orderMapping[j] = -1;
						break;
					}
				}

				if (orderMapping[i] == -1) {
					orderMapping[i] = startSlotForNewOrders;
					startSlotForNewOrders++;
				}
			}
			else {
				orderMapping[i] = i;
			}

			// Indices are still pre-removal, so they are compared with the current count; anything
			// past it leaves the slot empty.
			if (orderMapping[i] >= goals.Count) {
				orderMapping[i] = -1;
			}
		}

		// The longest remaining completion animation among current orders is passed to every fade
		// and slide below, so they all share one timing value.
		float timeForCompleteAnimation = 0;
		for (int i = 0; i < numOrders; i++) {
			timeForCompleteAnimation = Mathf.Max(timeForCompleteAnimation, orders[i].TimeLeftForCompleteAnimation());
		}

		for (int i = 0; i < numActiveGoals; i++) {
			// Slots whose mapping equals their own index keep their view untouched.
			if (orderMapping[i] != i) {
				if (orderMapping[i] == -1) {
					if (orders[i] != null) {
						orders[i].FadeOut(timeForCompleteAnimation);
						orders[i] = null;
					}
				}
				else if (orderMapping[i] < numActiveGoals) {
					// A view still in slot i belongs to a completed goal, so it fades before the
					// order from slot n takes its place.
					if (orders[i] != null) {
						orders[i].FadeOut(timeForCompleteAnimation);
						orders[i] = null;
					}

					// order is coming from the first three spots
					int n = orderMapping[i];
					orders[i] = orders[n];

					// With fewer than three goals left, the final positions come from
					// SpecialPositionForOrder below, so the slide to the placeholder is skipped.
					if (numRemainingGoals >= 3) {
						orders[i].SlideIntoSpot(orderPlaceholders[i].transform.position, timeForCompleteAnimation);
					}

					// Clearing the source keeps one view from being held by two slots; that slot
					// is refilled when the loop reaches it.
					orders[orderMapping[i]] = null;
				}
				else if (orderMapping[i] < goals.Count) {
					if (orders[i] != null) {
						orders[i].FadeOut(timeForCompleteAnimation);
						orders[i] = null;
					}

					// this order is coming from the upcoming section
					orders[i] = ((GameObject)Instantiate(orderPlaceholders[0])).GetComponent<CustomerOrder>();
					// A new view is built for a goal that was queued or not yet shown. It is
					// placed on slot i, then shifted right by one slot spacing (placeholder 2 x
					// minus placeholder 1 x) so FadeIntoSpot brings it in from the right.
					PrepareOrder(orders[i], orderPlaceholders[i], goals[orderMapping[i]]);
					Vector3 endPos = orders[i].transform.position;
					float slideWidth = (orderPlaceholders[2].transform.position.x - orderPlaceholders[1].transform.position.x);
					orders[i].transform.position = new Vector3(endPos.x + slideWidth, endPos.y, endPos.z);

					orders[i].FadeIntoSpot(orderPlaceholders[i].transform.position, timeForCompleteAnimation);
				}
			}
		}

		// update the positions of remaining orders
		if (numRemainingGoals == 2) {
			// goals still holds completed entries here, so the layout is chosen from
			// numRemainingGoals rather than goals.Count.
			orders[0].SlideIntoSpot(SpecialPositionForOrder(2, 0), timeForCompleteAnimation);
			orders[1].SlideIntoSpot(SpecialPositionForOrder(2, 1), timeForCompleteAnimation);
		}
		else if (numRemainingGoals == 1) {
			orders[0].SlideIntoSpot(SpecialPositionForOrder(1, 0), timeForCompleteAnimation);
		}

		// next orders
		int end = Mathf.Min(6, goals.Count);
		// Upcoming slots read the same mapping at index i, with their view in nextOrders[i - 3].
		// end uses the pre-removal count, so slots that had no goal are not visited.
		for (int i = 3; i < end; i++) {
			int goalIndex = orderMapping[i];
			int nextSlot = i - 3;
			if (goalIndex != i) {
				if (goalIndex == -1) {
					if (nextOrders[nextSlot] != null) {
						nextOrders[nextSlot].FadeOut(timeForCompleteAnimation);
						nextOrders[nextSlot] = null;
					}
				}
				else if (goalIndex < end) {
					if (nextOrders[nextSlot] != null) {
						nextOrders[nextSlot].FadeOut(timeForCompleteAnimation);
						nextOrders[nextSlot] = null;
					}

					// An existing upcoming view moves up from slot goalIndex - 3, and that slot is
					// cleared.
					nextOrders[nextSlot] = nextOrders[goalIndex - 3];
					nextOrders[nextSlot].SlideIntoSpot(nextPlaceholders[i - 3].transform.position, timeForCompleteAnimation);
					nextOrders[goalIndex - 3] = null;
				}
				else if (orderMapping[i] < goals.Count) {
					if (nextOrders[nextSlot] != null) {
						nextOrders[nextSlot].FadeOut(timeForCompleteAnimation);
						nextOrders[nextSlot] = null;
					}

					// A new upcoming view starts one slot spacing away vertically (placeholder 2 y
					// minus placeholder 1 y) and fades into place.
					nextOrders[nextSlot] = ((GameObject)Instantiate(nextPlaceholders[i - 3])).GetComponent<UpcomingOrder>();
					PrepareOrder(nextOrders[nextSlot], nextPlaceholders[nextSlot], goals[goalIndex] as CollectionGoal);
					Vector3 endPos = nextOrders[i - 3].transform.position;
					float slideHeight = (nextPlaceholders[2].transform.position.y - nextPlaceholders[1].transform.position.y);
					nextOrders[i - 3].transform.position = new Vector3(endPos.x, endPos.y + slideHeight, endPos.z);

					nextOrders[i - 3].FadeIntoSpot(nextPlaceholders[i - 3].transform.position, timeForCompleteAnimation);
				}
			}
		}

		// Removal comes last because every mapping index refers to the list before removal.
		foreach (BaklavaGoal goal in toRemove) {
			goals.Remove(goal);
		}

		if (goals.Count == 0) {
			LevelWon();
		}

		// With three or fewer goals nothing is queued, so the board slides out after a 0.5 second
		// delay.
		if (goals.Count <= 3) {
			SlideOutUpcomingOrdersBoard(0.5f);
		}
		
		LevelDataUpdated();
	}

	/// <summary>
	/// orderIndex is a slot from 0 to 2; an empty slot holds null.
	/// </summary>
	public override Vector3 GetGlobalPositionForOrder(int orderIndex) {
		return orders[orderIndex].TargetPosition();
	}

	/// <summary>
	/// For two orders, order 0 sits 40% of the way from placeholder 0 to placeholder 1, and order 1
	/// sits 70% of the way from placeholder 1 to placeholder 2. With x positions -2, 0 and 2 that
	/// gives -1.2 and 1.4. Any other count returns placeholder 1.
	/// </summary>
	private Vector3 SpecialPositionForOrder(int numOrders, int orderIndex) {
		// this gives the appearance of the remaining orders "drifting" towards the center

		if (numOrders == 2) {
			float amount = 0.4f;
			float comp = 1 - amount;
			if (orderIndex == 0) {
				Vector3 pos = comp * orderPlaceholders[0].transform.position + amount * orderPlaceholders[1].transform.position;
				return pos;
			}
			else {
				amount = 0.3f;
				comp = 1 - amount;
				Vector3 pos = amount * orderPlaceholders[1].transform.position + comp * orderPlaceholders[2].transform.position;
				return pos;
			}
		}
		
		// default just returns the original position
		return orderPlaceholders[1].transform.position;
	}

	/// <summary>
	/// Tweens the board 2 units along local x, relative to where it is, over 0.5 seconds after the
	/// delay, then deactivates it. The activeSelf check keeps a hidden board from being slid again.
	/// </summary>
	private void SlideOutUpcomingOrdersBoard(float delay) {
		if (upcomingOrdersBoard.activeSelf == true) {
			HOTween.To(upcomingOrdersBoard.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(2, 0, 0), true).Ease(EaseType.Linear).Delay(delay)
			           .OnComplete(DidSlideOutUpcomingOrdersBoard));
		}
	}

	private void DidSlideOutUpcomingOrdersBoard() {
		upcomingOrdersBoard.SetActive(false);
	}

	/// <summary>
	/// Places the clone exactly on the placeholder by sharing its parent and copying local position
	/// and scale. Activation is needed because clones of the hidden placeholders start inactive.
	/// The item count is read before LoadGoal and then applied with UpdateNumItems.
	/// </summary>
	private void PrepareOrder(CustomerOrder order, GameObject placeholder, BaklavaGoal goal) {
		int numItems = goal.itemsToCollect;
		order.transform.parent = placeholder.transform.parent;
		order.transform.localPosition = placeholder.transform.localPosition;
		order.transform.localScale = placeholder.transform.localScale;
		order.gameObject.SetActive(true);

		order.LoadGoal(goal);
		
		order.UpdateNumItems(numItems);
		order.orderID = goal.orderID;
	}

	/// <summary>
	/// Same placement as for customer orders, but only the goal's descriptor and orderID are
	/// loaded, with no item count.
	/// </summary>
	private void PrepareOrder(UpcomingOrder order, GameObject placeholder, CollectionGoal goal) {
		order.transform.parent = placeholder.transform.parent;
		order.transform.localPosition = placeholder.transform.localPosition;
		order.transform.localScale = placeholder.transform.localScale;
		order.gameObject.SetActive(true);

		order.LoadType(goal.descriptor);

		order.orderID = goal.orderID;
	}
}
