/*
 * Event data carrying an item object and a quantity, one by default.
 */
using System;

public class ItemEventArgs : EventArgs{
    public object body;
    public int quantity=1;
    public ItemEventArgs(object obj,int quantity=1){
        body = obj;
        this.quantity = quantity;
    }
}
