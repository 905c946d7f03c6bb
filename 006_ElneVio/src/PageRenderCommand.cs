/// <summary>
/// On Render, casts DocumentContext.fzv() to a resource set and, only when cfb.dsg exists with
/// positive width, hands cfb.dad() to a new PageWriter's aeo.
/// </summary>
internal sealed class PageRenderCommand : RenderCommand
{
	internal PageRenderCommand(PageHost host) : base(host)
	{
	}

	internal override void Render()
	{
		ResourceSetBase resources = (ResourceSetBase)DocumentContext.fzv();
		if (resources.cfb.dsg != null && resources.cfb.dsg.Width > 0.0)
		{
			PageWriter writer = new PageWriter(DocumentContext.fzp(), resources.cfb.dsg);
			writer.aeo(resources.cfb.dad());
		}
	}
}
