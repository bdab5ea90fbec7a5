/*
 * Base for saved data objects. Subclasses set new-game values in InitDefault and copy loaded data
 * into themselves with Fill, which matches public fields by name through reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class BaseSaveInfo {

    public virtual void InitDefault() {
        // Throws unless a subclass overrides it, so every saved type must supply its own defaults.
        throw new Exception("BaseSaveInfo.InitDefault Not impl!");
    }

    public void Fill(object data) {
        FieldInfo[] srcF = data.GetType().GetFields();
        FieldInfo[] destF = this.GetType().GetFields();
        foreach(FieldInfo s in srcF) {
            foreach(FieldInfo d in destF) {
                // Source fields holding null are skipped, so they keep the destination's value.
                // The branch is chosen by the destination's current value; a null destination
                // field falls through to plain assignment.
                if(d.Name.Equals(s.Name) && s.GetValue(data) != null) {
                    if(d.GetValue(this) is IList) {//fill list
                        IList destList = (IList)d.GetValue(this);
                        IList srcList = (IList)s.GetValue(data);
                        // An empty source list leaves the destination list untouched.
                        if(srcList.Count > 0) {
                            if(srcList[0] is BaseSaveInfo) {
                                for(int i = 0; i < srcList.Count; i++) {
                                    // Saved elements are filled into existing ones by index; extra
                                    // saved elements are created by type name, given defaults,
                                    // filled, then appended. With three saved entries over two
                                    // defaults, two are filled and one is appended; destination
                                    // elements beyond the saved count stay.
                                    if(i < destList.Count) {
                                        ((BaseSaveInfo)destList[i]).Fill(srcList[i]);
                                    } else {
                                        Type t = srcList[i].GetType();
                                        object temp = t.Assembly.CreateInstance(t.ToString());
                                        ((BaseSaveInfo)temp).InitDefault();
                                        ((BaseSaveInfo)temp).Fill(srcList[i]);
                                        destList.Add(temp);
                                    }
                                }
                            } else {
                                // A list of plain values replaces the destination list with the
                                // source list object.
                                d.SetValue(this, srcList);
                            }
                        }   
                    } else if(d.GetValue(this) is Array) {//fill array
                        Array destList = (Array)d.GetValue(this);
                        Array srcList = (Array)s.GetValue(data);
                        if(srcList.Length > 0) {
                            if(srcList.GetValue(0) is BaseSaveInfo) {
                                // Extra saved elements are created, given defaults and placed in a longer array.
                                if(srcList.Length > destList.Length) {
                                    Array grown = Array.CreateInstance(destList.GetType().GetElementType(), srcList.Length);
                                    Array.Copy(destList, grown, destList.Length);
                                    for(int i = destList.Length; i < srcList.Length; i++) {
                                        Type t = srcList.GetValue(i).GetType();
                                        object temp = t.Assembly.CreateInstance(t.ToString());
                                        ((BaseSaveInfo)temp).InitDefault();
                                        grown.SetValue(temp, i);
                                    }
                                    destList = grown;
                                    d.SetValue(this, destList);
                                }
                                for(int i = 0; i < srcList.Length; i++) {
                                    ((BaseSaveInfo)destList.GetValue(i)).Fill(srcList.GetValue(i));
                                }
                            } else {
                                d.SetValue(this, srcList);
                            }
                        }
                    } else if(d.GetValue(this) is BaseSaveInfo) {//fill Class
                        ((BaseSaveInfo)d.GetValue(this)).Fill(s.GetValue(data));
                    } else {
                        d.SetValue(this, s.GetValue(data));
                    }
                }
            }
        }
    }

    public void Add<T>(IList<T> ts, object data) {

    }

}
