/*
 * CarouselPage extension methods that step the current page left or right by one position. Both
 * methods do nothing when there are fewer than two pages.
 */
using System;

using Xamarin.Forms;

namespace SolvoRa.Services
{
    public static class Extensions
    {
        public static void PageLeft(this CarouselPage carouselPage)
        {
            var pagesCount = carouselPage.Children.Count;
            if (pagesCount < 2) return;

            var currentIndex = carouselPage.Children.IndexOf(carouselPage.CurrentPage);

            // Stepping left stops at the first page instead of wrapping; a current page missing
            // from Children gives IndexOf -1, so the index becomes -2 and is clamped to 0.
            currentIndex -= 1;
            if (currentIndex < 0)
                currentIndex = 0;

            carouselPage.CurrentPage = carouselPage.Children[currentIndex];
        }

        public static void PageRight(this CarouselPage carouselPage)
        {
            var pagesCount = carouselPage.Children.Count;
            if (pagesCount < 2) return;

            var currentIndex = carouselPage.Children.IndexOf(carouselPage.CurrentPage);

            currentIndex += 1;

            // Stepping right wraps around, so with 3 pages at index 2 the index becomes 3 and then
            // 0.
            if (currentIndex >= pagesCount)
                currentIndex = 0;

            carouselPage.CurrentPage = carouselPage.Children[currentIndex];
        }
    }
}
