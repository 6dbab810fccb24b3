namespace Jalsato
{
	/// <summary>
	/// One item of a payment: what is bought, at what price, how many.
	/// </summary>
	public class PaymentItem
	{
		public readonly string id;
		public readonly string name;
		public readonly int price;
		public readonly int count;
		public readonly string imageUrl;
		public readonly string description;

		public PaymentItem(string id, string name, int price, int count, string imageUrl, string description)
		{
			this.id = id;
			this.name = name;
			this.price = price;
			this.count = count;
			this.imageUrl = imageUrl;
			this.description = description;
		}
	}
}
