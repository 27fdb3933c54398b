/// <summary>
/// Kind of a tile. Blocks match by it.
/// </summary>
public enum TypeBlock
{
	Bamboo,
	Circle,
	Character,
	Dragon
}
