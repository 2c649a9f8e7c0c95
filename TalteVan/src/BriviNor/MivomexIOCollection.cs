/*
 * Defines the device-collection base type and the list item that pairs one MivomexIO with an
 * image. MivomexIOCollection supplies virtual defaults (nothing contained, empty item arrays, no
 * device added, scanning does nothing) for a subclass to override. MivomexIOCollectionItem holds
 * the connection and the picture shown for it.
 */
using System.Drawing;

namespace BriviNor
{
    public class MivomexIOCollection
    {
        virtual public bool Contains(MivomexIO io)
        {
            return false;
        }
        virtual public MivomexIOCollectionItem[] GetItems()
        {
            // An empty array stands for "no items", so callers can loop over the result without a
            // null check.
            return new MivomexIOCollectionItem[0] { };
        }
        virtual public MivomexIOCollectionItem[] GetItems(DeviceType[] OnlyThisDevices)
        {
            return new MivomexIOCollectionItem[0] { };
        }
        virtual public MivomexIO AddNewDevice()
        {
            // The default adds nothing, so callers must handle a null result.
            return null;
        }
        virtual public void ScanForDevices()
        {
        }
    }
    
    public class MivomexIOCollectionItem
    {
        /// <summary>
        /// Each item starts with a blank 32x32 image and its own MivomexIO, which the constructor
        /// then replaces with the passed io.
        /// </summary>
        public Image _image = Image.FromHbitmap(new Bitmap(32, 32).GetHbitmap());
        public MivomexIO _MivomexIO = new MivomexIO();

        /// <summary>
        /// The passed io replaces the default MivomexIO created by the field initializer; passing
        /// null leaves the item holding null.
        /// </summary>
        public MivomexIOCollectionItem(MivomexIO io)
        {
            MivomexIO = io;
        }
        public Image Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
            }
        }
        public MivomexIO MivomexIO
        {
            get
            {
                return _MivomexIO;
            }
            set
            {
                _MivomexIO = value;
            }
        }
    }
}
