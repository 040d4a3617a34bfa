/*
 * Headless tests of the main product list. They compare the cards the ListBox has realised with
 * products loaded straight from the database, and they check the "shown/total" counter after each
 * search, manufacturer filter and cost sort.
 */
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using Demo2703.Context;
using Demo2703.Models;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Demo2703.Tests;

public class MainWindowTests
{
    /// <summary>
    /// Include loads Manufacturer eagerly, so Name can still be read after the context is disposed.
    /// </summary>
    static List<Product> DatabaseProducts()
    {
        using var db = new User19Context();
        return db.Products.Include(p => p.Manufacturer).ToList();
    }

    /// <summary>The products whose cards the list shows.</summary>
    static List<Product> Cards(MainWindow window) => window.FindControl<ListBox>("ProductListBox")!
        .ItemsPanelRoot!.Children.Select(c => (Product)c.DataContext!).ToList();

    /// <summary>
    /// Ids are compared as sorted sets, so the card order does not matter here; for example, 3
    /// matching cards out of 10 products must read "3/10".
    /// </summary>
    static void AssertShown(MainWindow window, IEnumerable<Product> expected, int total)
    {
        var cards = Cards(window);
        Assert.Equal(expected.Select(p => p.Id).Order(), cards.Select(p => p.Id).Order());
        Assert.Equal($"{cards.Count}/{total}", window.FindControl<TextBlock>("Kolich")!.Text);
    }

    [AvaloniaFact]
    public void Browse_ShowsEveryProductWithItsManufacturer()
    {
        var window = new MainWindow();
        window.Show();
        var products = DatabaseProducts();

        AssertShown(window, products, products.Count);
        Assert.Equal(products.Select(p => (p.Id, p.Manufacturer.Name)).OrderBy(p => p.Id),
            Cards(window).Select(p => (p.Id, p.Manufacturer.Name)).OrderBy(p => p.Id));
    }

    [AvaloniaFact]
    public void SearchFilterAndSort_KeepAndOrderTheMatchingCards()
    {
        var window = new MainWindow();
        window.Show();
        var products = DatabaseProducts();
        var search = window.FindControl<TextBox>("SearchProduct")!;
        var filter = window.FindControl<ComboBox>("FilterManufac")!;
        var sort = window.FindControl<ComboBox>("SortCost")!;

        // The first word of the first product's title is used, so the product table must not be
        // empty.
        var word = products[0].Title.Split(' ')[0];
        search.Text = word;
        // Runs the dispatcher's queued work so the list reflects the new text before the cards are
        // read.
        Dispatcher.UIThread.RunJobs();
        AssertShown(window, products.Where(p => p.Title.Contains(word)), products.Count);
        // The expected set uses a case-sensitive Contains, so the search is expected to tell
        // lowercase and uppercase apart.
        search.Text = word.ToLowerInvariant();
        Dispatcher.UIThread.RunJobs();
        AssertShown(window, products.Where(p => p.Title.Contains(word.ToLowerInvariant())), products.Count);
        search.Text = "";
        Dispatcher.UIThread.RunJobs();

        filter.SelectedIndex = 1;
        var manufacturer = (Manufacturer)filter.SelectedItem!;
        AssertShown(window, products.Where(p => p.Manufacturerid == manufacturer.Id), products.Count);
        filter.SelectedIndex = 0;
        // Entry 0 is a Manufacturer item with this name, and selecting it must show every product
        // again.
        Assert.Equal("Все элементы", ((Manufacturer)filter.SelectedItem!).Name);
        AssertShown(window, products, products.Count);

        // Index 1 is expected to sort by descending cost and index 2 by ascending cost; only the
        // costs are compared, so products with equal costs may appear in any order.
        sort.SelectedIndex = 1;
        AssertShown(window, products, products.Count);
        Assert.Equal(products.Select(p => p.Cost).OrderDescending(), Cards(window).Select(p => p.Cost));
        sort.SelectedIndex = 2;
        Assert.Equal(products.Select(p => p.Cost).Order(), Cards(window).Select(p => p.Cost));
    }
}
