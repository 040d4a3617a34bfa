/*
 * Shows the product list and keeps it in step with the search box, sort choice and manufacturer
 * filter: every change runs Change, which has Helper rebuild the products from the three values,
 * then rebinds the list and shows Helper's count. The buttons and double-tapping a card open
 * another window and close this one.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Demo2703.Models;

namespace Demo2703;
public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();

        ProductListBox.ItemsSource = Helper.Producty;
        FilterManufac.ItemsSource = Helper.ManufacturerList;
        FilterManufac.SelectedIndex = 0;
        SortCost.SelectedIndex = 0;
    }

    private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
        Change();
    }

    private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        Change();
    }

    private void ComboBox_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
    {
        Change();
    }
    public void Change()
    {
        Helper.IzmenaProductov(SearchProduct.Text,
             SortCost.SelectedIndex,
            (FilterManufac.SelectedItem as Manufacturer).Id);
        ProductListBox.ItemsSource = Helper.Producty;
        Kolich.Text = Helper.KolichProd;
    }

    private void Button_Click(object sender, RoutedEventArgs e)
    {
        new AddEdit().Show();
        this.Close();
    }

    private void Border_DoubleTapped(object sender, Avalonia.Input.TappedEventArgs e)
    {
        // The tapped Border's Tag text is parsed as an int and passed to the AddEdit constructor.
        new AddEdit(int.Parse((sender as Border).Tag.ToString())).Show();
        this.Close();
    }

    private void Button_Click_1(object sender, RoutedEventArgs e)
    {
        new History().Show();
        this.Close();
    }
}
