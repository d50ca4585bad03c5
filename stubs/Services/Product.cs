// Stand-in for the store plug-in's product: what a purchase gives.
public class Product
{
	public int productAmount { get; set; }
}
