/*
 * Checks the sales history window: its list must hold every Productsale row, with the newest
 * Saledate first. Choosing a product in FilterProduct must leave only that product's sales, in the
 * same order.
 */
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Demo2703.Context;
using Demo2703.Models;
using System.Linq;
using Xunit;

namespace Demo2703.Tests;

public class HistoryTests
{
    [AvaloniaFact]
    public void History_ListsSalesNewestFirstAndFiltersByProduct()
    {
        var window = new History();
        window.Show();
        var list = window.FindControl<ListBox>("ListBOX")!;
        var filter = window.FindControl<ComboBox>("FilterProduct")!;
        using var db = new User19Context();

        var sales = list.Items.Cast<Productsale>().ToList();
        Assert.Equal(db.Productsales.Select(s => s.Id).Order(), sales.Select(s => s.Id).Order());
        Assert.Equal(sales.Select(s => s.Saledate).OrderDescending(), sales.Select(s => s.Saledate));

        // A product with at least two sales is needed so that the filtered order is checked too;
        // First throws if no product has two.
        var product = filter.Items.Cast<Product>().First(p => sales.Count(s => s.Productid == p.Id) > 1);
        filter.SelectedItem = product;
        Assert.Equal(sales.Where(s => s.Productid == product.Id).Select(s => s.Id),
            list.Items.Cast<Productsale>().Select(s => s.Id));
    }
}
