/*
 * Plain data object pairing a name with a type string; it has no behavior.
 */
using System;
namespace CYRAFEN.Trans.Trans_ViewModel
{
    public class ViewModel_TagIconLabel
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public ViewModel_TagIconLabel() 
        {
        }
    
    }
}
