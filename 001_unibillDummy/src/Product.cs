/*
 * Holds one product's details as plain public fields, with its price stored both as text and as a
 * decimal.
 */
namespace unibill.Dummy
{
    public class Product
    {
        public string Id;
        public string Title;
        public string Description;
        public string Price;
        public bool Consumable;
        public string IsoCurrencyCode;
        public decimal PriceDecimal;
    }
}
