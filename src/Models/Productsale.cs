/*
 * One sale: a quantity of one product, linked by Productid, on Saledate.
 */
using System;

namespace Demo2703.Models;

public partial class Productsale
{
    public int Id { get; set; }

    public DateTime Saledate { get; set; }

    public int Productid { get; set; }

    public int Quantity { get; set; }

    public virtual Product Product { get; set; } = null!;
}
