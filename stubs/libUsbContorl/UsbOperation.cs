// Stand-in for the label printer maker's USB library libUsbContorl (a device): no printer is
// attached here, so one printer is "found" and whatever is sent to it is appended to
// usb{index}.prn in the working directory. Like a device, a linked port is held until
// CloseUSBPort, and LinkUSB fails meanwhile. On a machine with the printer the maker's
// libUsbContorl.dll takes its place.
using System.IO;

namespace libUsbContorl
{
    public class UsbOperation
    {
        private FileStream _port;

        public int USBPortCount { get; private set; }

        public void FindUSBPrinter()
        {
            USBPortCount = 1;
        }

        public bool LinkUSB(int index)
        {
            if (_port != null)
            {
                return false;
            }
            _port = new FileStream($"usb{index}.prn", FileMode.Append, FileAccess.Write);
            return true;
        }

        public void SendData2USB(byte[] data, int length)
        {
            _port.Write(data, 0, length);
        }

        public void CloseUSBPort()
        {
            _port?.Dispose();
            _port = null;
        }
    }
}
