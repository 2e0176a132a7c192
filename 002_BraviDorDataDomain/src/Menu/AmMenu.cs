/*
 * Root container for the menu tree; Items starts as an empty list.
 */
using System.Collections.Generic;

namespace BraviDor.Data.Domain.Menu
{
    public class AmMenu
    {
        public AmMenu()
        {
            Items = new List<AmMenuItem>();
        }

        public List<AmMenuItem> Items { get; set; }
    }
}
