/// <summary>
/// Category of an interactable object. An NPC with an edible corpse switches to Food when it dies.
/// </summary>
public enum InterractableType
{
    Food,
    Ally,
    Enemy
}
