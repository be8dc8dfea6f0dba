/*
 * Event data naming the AddressName whose addresses were configured, raised by both addressing
 * classes.
 */
using System;

namespace Communication.Communication
{
    public class AddressChangeEventArgs : EventArgs
    {
        private readonly AddressName _addressName;
        public AddressName AddressName { get { return _addressName; } }

        public AddressChangeEventArgs(AddressName adressName)
        {
            _addressName = adressName;
        }
    }
}
