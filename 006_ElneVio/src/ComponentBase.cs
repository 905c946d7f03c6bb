/// <summary>
/// Empty abstract base whose protected constructor allows construction only through subclasses.
/// </summary>
internal abstract class ComponentBase
{
	protected ComponentBase()
	{
	}
}
