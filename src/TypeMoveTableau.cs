/// <summary>
/// Two tableau movement kinds.
/// </summary>
enum TypeMoveTableau
{
	MoveNPC,
	MoveTalk
}
