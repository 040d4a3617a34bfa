/*
 * Headless UI tests for the product add and edit window. Each test fills the window's text boxes
 * and manufacturer combo box and raises clicks on buttons found by their caption. It then reads
 * the product table back through a fresh User19Context, so the values checked come from the
 * database. The tests rely on rows that already exist, such as a manufacturer with Id 1, and
 * delete the rows they add through Helper.DBContext. The picture test moves the working directory
 * into a temporary folder and answers the window's file picker through Picker.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Platform.Storage;
using Demo2703.Context;
using Demo2703.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;

namespace Demo2703.Tests;

public class AddEditTests
{
    /// <summary>
    /// The name is looked up with FindControl and the null is suppressed, so a control renamed in
    /// the window fails on first use, not here.
    /// </summary>
    static TextBox Field(AddEdit form, string name) => form.FindControl<TextBox>(name)!;

    static ComboBox Manufacturers(AddEdit form) => form.FindControl<ComboBox>("ManufackturerCombobox")!;

    /// <summary>
    /// Finds the first logical descendant button whose Content is exactly this string, and raises
    /// ClickEvent on it directly, so no pointer input or layout is needed; First throws if no
    /// button has that caption.
    /// </summary>
    static void Click(AddEdit form, string button) => form.GetLogicalDescendants().OfType<Button>()
        .First(b => (string?)b.Content == button).RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

    /// <summary>
    /// Both adding and editing save through this caption, as the edit test shows.
    /// </summary>
    static void ClickSave(AddEdit form) => Click(form, "Добавить");

    /// <summary>Adds a product through an empty form, as "Добавить товар" opens it, and returns its row.</summary>
    static Product AddProduct(string title, decimal cost, AddEdit? form = null)
    {
        // A form the caller has already prepared, for example with a picture picked, is reused as
        // it is.
        form ??= new AddEdit();
        form.Show();
        Field(form, "NameProduct").Text = title;
        Field(form, "CostProduct").Text = cost.ToString();
        Field(form, "OpisanieProduct").Text = "Описание " + title;
        // The second combo box entry is picked; the tests only check that the saved Manufacturerid
        // equals that entry's Id.
        Manufacturers(form).SelectedIndex = 1;
        ClickSave(form);
        // A new context reads the saved row from the database; the Guid in each title makes Single
        // find exactly one row.
        using var db = new User19Context();
        return db.Products.Single(p => p.Title == title);
    }

    static void Remove(int id)
    {
        // Find throws through the suppressed null if the row is already gone, so each Id must be
        // removed once.
        Helper.DBContext.Products.Remove(Helper.DBContext.Products.Find(id)!);
        Helper.DBContext.SaveChanges();
    }

    static int ProductCount()
    {
        using var db = new User19Context();
        return db.Products.Count();
    }

    [AvaloniaFact]
    public void Add_StoresTheFormAsANewRowWithTheNextId()
    {
        // A gap in the Ids, as a deletion leaves: the row count plus one is a taken Id.
        int gapId = ProductCount() + 2;
        using (var db = new User19Context())
        {
            // Manufacturerid 1 must already exist or the foreign key rejects the row.
            db.Products.Add(new Product { Id = gapId, Title = "Тест " + Guid.NewGuid(), Manufacturerid = 1 });
            db.SaveChanges();
        }
        var form = new AddEdit();
        var title = "Тест " + Guid.NewGuid();

        var product = AddProduct(title, 123.45m, form);

        Assert.Equal(gapId + 1, product.Id);
        Assert.Equal(123.45m, product.Cost);
        Assert.Equal("Описание " + title, product.Description);
        Assert.Equal(((Manufacturer)Manufacturers(form).SelectedItem!).Id, product.Manufacturerid);
        // No picture was picked, so no path is stored.
        Assert.Null(product.Mainimagepath);
        Remove(product.Id);
        Remove(gapId);
    }

    [AvaloniaFact]
    public void Edit_FillsTheFormAndUpdatesThatRow()
    {
        var product = AddProduct("Тест " + Guid.NewGuid(), 50m);
        // The count is taken after the add, so an unchanged count later shows that the save
        // updated the row and did not insert one.
        int count = ProductCount();

        var form = new AddEdit(product.Id);
        form.Show();
        Assert.Equal(product.Title, Field(form, "NameProduct").Text);
        // The text is parsed with the same current culture that formatted it, so the decimal
        // separator matches.
        Assert.Equal(product.Cost, decimal.Parse(Field(form, "CostProduct").Text!));
        Assert.Equal(product.Description, Field(form, "OpisanieProduct").Text);
        Assert.Equal(product.Manufacturerid, ((Manufacturer)Manufacturers(form).SelectedItem!).Id);
        var title = "Тест " + Guid.NewGuid();
        Field(form, "NameProduct").Text = title;
        Field(form, "CostProduct").Text = 77.70m.ToString();
        ClickSave(form);

        Assert.Equal(count, ProductCount());
        using var db = new User19Context();
        var edited = db.Products.Find(product.Id)!;
        Assert.Equal(title, edited.Title);
        // Decimal equality ignores trailing zeros, so 77.70 and a stored 77.7 compare equal.
        Assert.Equal(77.70m, edited.Cost);
        Remove(product.Id);
    }

    /// <summary>The file picker "Добавить картинку" opens, picking <see cref="Picked"/>: the headless platform has none.</summary>
    public class Picker : DispatchProxy
    {
        /// <summary>
        /// Static, so every proxy reads it; set it before each pick.
        /// </summary>
        public static string Picked = "";

        /// <summary>
        /// DispatchProxy sends every interface call here by member name. The factory's
        /// CreateProvider returns a proxy storage provider, OpenFilePickerAsync returns one proxy
        /// file, and that file's Path getter returns Picked as a Uri, which needs an absolute path.
        /// Any other member throws, so the window can rely only on these.
        /// </summary>
        protected override object? Invoke(MethodInfo? method, object?[]? args) => method!.Name switch
        {
            "CreateProvider" => Create<IStorageProvider, Picker>(),
            "OpenFilePickerAsync" => Task.FromResult<IReadOnlyList<IStorageFile>>([Create<IStorageFile, Picker>()]),
            "get_Path" => new Uri(Picked),
            _ => throw new NotSupportedException(method.Name),
        };
    }

    static void PickPicture(AddEdit form, string file)
    {
        Picker.Picked = file;
        Click(form, "Добавить картинку");
    }

    [AvaloniaFact]
    public void Picture_IsCopiedIntoTheShopFolderAndKeptOnALaterSave()
    {
        // The temporary folder gets the shop picture subfolder, and the working directory moves
        // there because the stored picture path and Product.Image resolve against it.
        var workDir = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(workDir, "Товары школы"));
        var startDir = Environment.CurrentDirectory;
        Environment.CurrentDirectory = workDir;
        var picked = Path.Combine(workDir, "picked");
        // A 3×2 bitmap saved under a name with no extension.
        new WriteableBitmap(new PixelSize(3, 2), new Vector(96, 96), PixelFormat.Bgra8888, AlphaFormat.Premul).Save(picked);
        var notPicture = Path.Combine(workDir, "notes.txt");
        File.WriteAllText(notPicture, "не картинка");
        var form = new AddEdit();
        form.Show();
        // A picture without an extension is still shown and kept; a file that is no picture is ignored.
        PickPicture(form, picked);
        // The first pick must already give the preview Image a source.
        Assert.NotNull(form.FindControl<Image>("ImageName")!.Source);
        // A text file comes second; the 3×2 size checked below shows the earlier picture was kept.
        PickPicture(form, notPicture);

        var product = AddProduct("Тест " + Guid.NewGuid(), 10m, form);

        var imageName = product.Mainimagepath!;
        // The path is stored relative to the working directory, with a forward slash.
        Assert.StartsWith("Товары школы/", imageName);
        Assert.True(File.Exists(Path.Combine(workDir, imageName)));
        Assert.Equal(new PixelSize(3, 2), product.Image!.PixelSize);
        // Opening the same row again and saving without a new pick must leave the stored path
        // unchanged.
        var again = new AddEdit(product.Id);
        again.Show();
        ClickSave(again);
        using var db = new User19Context();
        Assert.Equal(imageName, db.Products.Find(product.Id)!.Mainimagepath);
        Environment.CurrentDirectory = startDir;
        Remove(product.Id);
    }
}
