/*
 * Declares a class with no state whose only constructor does nothing.
 */
using System.Windows.Forms;
using MesDataFunction;
namespace MesDataFunction
{
    public class OpcOperation
    {
        public OpcOperation()
        {

        }
    }
}
