/*
 * Empty class whose constructor does nothing; it holds no state.
 */
namespace VELBEVEX
{
    public class TemplateDemo
    {

        public TemplateDemo()
        {
            
        }
        
    }
}
