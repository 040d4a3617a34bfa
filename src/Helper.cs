/*
 * Shares one EF Core context and static product lists with the windows. allProducts and
 * SaleProduct run a fresh query on every read. Producty holds the last filtered list, which
 * IzmenaProductov replaces and KolichProd compares with the full count.
 */
using Avalonia.Controls;
using Demo2703.Context;
using Demo2703.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Demo2703
{
    public static class Helper
    {
        public static User19Context DBContext = new User19Context();
        public static List<Product> allProducts { get => DBContext.Products.Include(a => a.Manufacturer).ToList(); }
        public static List<Product> Producty = allProducts;
        public static List<Productsale> SaleProduct { get => DBContext.Productsales.Include(b => b.Product).OrderByDescending(y => y.Saledate).ToList(); }
        /// <summary>
        /// The Id 0 entry is the "all" choice that IzmenaProductov reads as no manufacturer filter;
        /// sorting by Id puts it before any positive Id.
        /// </summary>
        public static List<Manufacturer> ManufacturerList = DBContext.Manufacturers.ToList().Concat(new List<Manufacturer>() { new Manufacturer { Id = 0, Name = "Все элементы" } }).OrderBy(m=>m.Id).ToList();
        /// <summary>
        /// Example: "3/10" when 3 of 10 products pass the filter.
        /// </summary>
        public static string KolichProd { get => $"{Producty.Count()}/{allProducts.Count()}"; }
        /// <summary>
        /// Sort 1 orders by cost descending, 2 ascending, and other values keep query order; the
        /// later filters keep that order.
        /// </summary>
        public static void IzmenaProductov(string Search, int Sort, int Manufack)
        {
            List<Product> updateSearch = allProducts;

            if (Sort == 1)
            {
                updateSearch = updateSearch.OrderByDescending(a => a.Cost).ToList();
            }
            if (Sort == 2)
            {
                updateSearch = updateSearch.OrderBy(a => a.Cost).ToList();
            }
            if (!String.IsNullOrEmpty(Search))
            {
                updateSearch = updateSearch.Where(a => a.Title.Contains(Search)).ToList();
            }
            if (Manufack != 0)
            {
                updateSearch = updateSearch.Where(m => m.Manufacturerid == Manufack).ToList();
            }
            Producty = updateSearch;
        }
    }
}
