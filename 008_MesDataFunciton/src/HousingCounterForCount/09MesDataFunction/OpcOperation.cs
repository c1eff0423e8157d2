using _08WebFun_base;
using _01DoWhatPlc;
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
