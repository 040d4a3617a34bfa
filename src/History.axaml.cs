/*
 * Lists product sales newest first and lets a product combo box narrow them to one product's
 * sales.
 */
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Media.Immutable;

namespace Demo2703;

public partial class History : Window
{
    public History()
    {
        InitializeComponent();
        ListBOX.ItemsSource = Helper.SaleProduct;
        FilterProduct.ItemsSource = Helper.allProducts;
    }

    private void ComboBox_SelectionChanged(object? sender, SelectionChangedEventArgs e)
    {
        // Filters a fresh sales query by the chosen product's Id, so the newest-first order is
        // kept.
        ListBOX.ItemsSource = Helper.SaleProduct.Where(i=>i.Productid == (FilterProduct.SelectedItem as Models.Product).Id);
    }
}
