/// <summary>
/// A goal's kind, parsed by name from a goal element's type attribute; ToGoCollect builds a
/// ToGoGoal.
/// </summary>
public enum GoalType
{
	None,
	PieceCollect,
	ClearTiles,
	CookieDrop,
	CupCakes,
	Toasts,
	Bottles,
	ToGoCollect,
	PizzaSliceCollect,
}
