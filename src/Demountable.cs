/// <summary>
/// Contract for things that split into smaller shapes.
/// </summary>
public interface Demountable {

	void Demount ();

	bool isDemountable ();

}
