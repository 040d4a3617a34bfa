/*
 * Window that either adds a new product or edits an existing one, chosen by IndexId. The
 * parameterless constructor starts an empty form, while the Id constructor loads the product with
 * its manufacturer and fills the fields. AddImage previews a picked file and prepares a GUID-based
 * relative name, which Button_Click uses when it copies the image under the current directory.
 * Button_Click then writes the form into the shared Helper.DBContext, saves, and reopens
 * MainWindow.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Media.Imaging;
using Avalonia.Platform.Storage;
using Demo2703.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.IO;
using System.Linq;

namespace Demo2703;

public partial class AddEdit : Window
{
    /// <summary>
    /// -1 marks add mode; the Id constructor replaces it, and Button_Click uses it to choose
    /// between insert and update.
    /// </summary>
    int IndexId = -1;
    /// <summary>
    /// Relative path stored in Mainimagepath and used as the copy target under the current
    /// directory.
    /// </summary>
    string _imageName = "";
    /// <summary>
    /// Stays empty until a picked file loads as a bitmap; Button_Click copies an image only when it
    /// is set.
    /// </summary>
    string _imagePath = "";
    public AddEdit()
    {
        InitializeComponent();
        ManufackturerCombobox.ItemsSource = Helper.DBContext.Manufacturers.ToList(); 
    }

    public AddEdit(int Id)
    {
        InitializeComponent();
        IndexId = Id;
        ManufackturerCombobox.ItemsSource = Helper.DBContext.Manufacturers.ToList();
        // Include loads the manufacturer together with the product so the combobox below can be
        // preselected with it.
        var Product = Helper.DBContext.Products.Include(p => p.Manufacturer).ToList().FirstOrDefault(p => p.Id == Id);
        NameProduct.Text = Product.Title;
        CostProduct.Text = Product.Cost.ToString();
        OpisanieProduct.Text = Product.Description;
        ManufackturerCombobox.SelectedItem = Product.Manufacturer;
        ImageName.Source = Product.Image;
    }

    private void Button_Click(object? sender, RoutedEventArgs e)
    {
        if (IndexId == -1)
        {
            Product product = new Product();
            // New Id is the highest Id plus one, e.g. Ids 1, 2 and 5 give Id 6.
            product.Id = (Helper.DBContext.Products.Max(p => (int?)p.Id) ?? 0) + 1;
            product.Title = NameProduct.Text;
            // decimal.Parse uses the current culture; text that is not a number throws here,
            // before anything is added.
            product.Cost = decimal.Parse(CostProduct.Text);
            product.Description = OpisanieProduct.Text;
            product.Manufacturerid = (ManufackturerCombobox.SelectedItem as Manufacturer).Id;
            if (_imagePath != "")
            {
                product.Mainimagepath = _imageName;
                // File.Copy does not create the "Товары школы" folder and throws if the target
                // already exists.
                File.Copy(_imagePath,
                    Environment.CurrentDirectory + "/" + _imageName);
            }
            Helper.DBContext.Products.Add(product);
            Helper.DBContext.SaveChanges();

        }
        else
        {
            var EditProd = Helper.DBContext.Products.FirstOrDefault(w => w.Id == IndexId);
                EditProd.Title = NameProduct.Text;
                EditProd.Cost = decimal.Parse(CostProduct.Text);
                EditProd.Description = OpisanieProduct.Text;
                EditProd.Manufacturerid = (ManufackturerCombobox.SelectedItem as Manufacturer).Id;
                // Without a newly picked image the stored Mainimagepath is left unchanged.
                if (_imagePath != "")
                {
                    EditProd.Mainimagepath = _imageName;
                    File.Copy(_imagePath,
                        Environment.CurrentDirectory + "/" + _imageName);
                }
                // Update marks the entity as modified, and SaveChanges writes it to the database.
                Helper.DBContext.Products.Update(EditProd);
                Helper.DBContext.SaveChanges();
        }
        // A fresh MainWindow is opened before this window closes.
        new MainWindow().Show();
        this.Close();
    }

    private async void AddImage(object? sender, RoutedEventArgs e)
    {
        var topLevel = TopLevel.GetTopLevel(this);
        var files = await topLevel.StorageProvider.OpenFilePickerAsync(new FilePickerOpenOptions() { Title = "Выберите картинку"});

        if (files.Count() >= 1)
        {
            try
            {
                // The bitmap is built first so a file that is not a loadable image throws before
                // the path and name change, and the catch keeps the previous choice.
                ImageName.Source = new Bitmap(files[0].Path.LocalPath);
                _imagePath = files[0].Path.LocalPath;
                // A new GUID keeps copied images from colliding; the file's extension, if any,
                // is kept, e.g. "a.png" becomes "<guid>.png".
                _imageName =
                    "Товары школы/" +
                    $"{Guid.NewGuid()}" +
                    $"{Path.GetExtension(_imagePath)}";
            }
            catch
            {
                return;
            }
        }
    }
}
