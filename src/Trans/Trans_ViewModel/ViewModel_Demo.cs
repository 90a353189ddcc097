/*
 * Plain data object holding a name, an age and a birthdate; it has no behavior.
 */
using System;
namespace CYRAFEN.Trans.Trans_ViewModel
{
    public class ViewModel_Demo
    {
        public ViewModel_Demo()
        {
        }
        public string Name { get; set; }
        public int Age { get; set; }
        public DateTime Birthdate { get; set; }
    }
}
