/*
 * An empty class with no fields, whose constructor does nothing.
 */
namespace Editor
{
    class CustomEventArgs
    {
        public CustomEventArgs()
        { 
        
        }
    }
}
