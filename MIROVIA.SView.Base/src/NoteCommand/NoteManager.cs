/*
 * Holds the annotations placed on one SViewControl and keeps that list in step with the control's
 * native shape registry and selection. Add only records a note. Every removal path unregisters the
 * note's native ID from NativeShapeManager and drops it from the Selector, and all of them except
 * RemoveWithoutDelete also call Delete on the annotation. Lookups filter the list by annotation
 * type, GUID or create ID, and SetsView swaps the control together with its undo restore
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using M3DCLI;
using UnDoCLI;

namespace MIROVIA.SView.Base.NoteCommand
{
    public class NoteManager
    {
        /// <summary>
        /// Insertion order is kept and Add rejects duplicates, so RemoveLastNote can treat later
        /// entries as newer notes.
        /// </summary>
        private List<SAnnotation> notes = new List<SAnnotation>();
        private SViewControl sviewControl;


        /// <summary>
        /// The constructor does not subscribe to the undo restore event; only SetsView does.
        /// </summary>
        public NoteManager(SViewControl sviewControl)
        {
            this.sviewControl = sviewControl;
        }

        public bool RemoveLastNote(List<int> types)
        {
            var removed = false;

            // Walks from the end, so only the most recently added note of a listed type is
            // removed. An empty types list or no match returns false.
            for (var idx = notes.Count - 1; idx >= 0; idx--)
            {
                var note = notes.ElementAt(idx);
                if (!types.Contains(note.GetAnnotationType()))
                {
                    continue;
                }
                var nativeId = note.GetID();
                sviewControl.NativeShapeManager.RemoveShape(nativeId);
                sviewControl.Selector.RemoveShape(note);
                // RemoveWithoutDelete repeats the shape and selector removal and takes the note
                // out of the list. Delete is called only after that.
                removed = this.RemoveWithoutDelete(note);
                note.Delete();

                break;
            }

            return removed;
        }

        public bool Add(SAnnotation note)
        {
            var isSucc = false;
            // Null and already present notes are refused, and the method returns false for them.
            if (note != null && !notes.Contains(note))
            {
                
                notes.Add(note);
                isSucc = true;
            }

            return isSucc;
        }

        public bool Remove(SAnnotation note)
        {
            var isSucc = false;
            if (note != null && notes.Contains(note))
            {
                var shapeId = note.GetID();
                sviewControl.NativeShapeManager.RemoveShape(shapeId);
                sviewControl.Selector.RemoveShape(note);
                // Order: unregister from the shape manager and the selector, remove from the list,
                // then Delete the annotation.
                notes.Remove(note);
                note.Delete();

                isSucc = true;
            }

            return isSucc;
        }

        /// <summary>
        /// 删除批注，不删除中间 对象
        /// </summary>
        /// <param name="note"></param>
        /// <returns></returns>
        public bool RemoveWithoutDelete(SAnnotation note)
        {
            // Same steps as Remove except Delete, so the caller still holds an annotation it can
            // reuse or delete later.
            var isSucc = false;
            if (note != null && notes.Contains(note))
            {
                var shapeId = note.GetID();
                sviewControl.NativeShapeManager.RemoveShape(shapeId);
                sviewControl.Selector.RemoveShape(note);
                notes.Remove(note);

                isSucc = true;
            }

            return isSucc;
        }

        public void ClearSelected()
        {
            // Only annotations are deselected and other shapes keep their selection, unlike Clear,
            // which empties the whole Selector first.
            foreach (var note in notes)
            {
                sviewControl.Selector.RemoveShape(note);
            }
        }

        public bool Clear()
        {
            var isSucc = false;
            sviewControl.Selector.Clear();

            // The list is cleared after the loop, because removing items inside a foreach over the
            // same list would throw.
            foreach (var note in notes)
            {
                var shapeId = note.GetID();
                sviewControl.NativeShapeManager.RemoveShape(shapeId);
                sviewControl.Selector.RemoveShape(note);
                note.Delete();
            }
            notes.Clear();
            return isSucc;
        }

        /// <summary>
        /// Both filtering overloads return a new list, so callers can modify the result without
        /// changing this manager.
        /// </summary>
        public List<SAnnotation> GetNotes(int noteType)
        {
            var list = new List<SAnnotation>();
            foreach (var note in notes)
            {
                if (note.GetAnnotationType() == noteType)
                {
                    list.Add(note);
                }
            }
            return list;
        }

        public List<SAnnotation> GetNotes(List<int> types)
        {
            var list = new List<SAnnotation>();
            foreach (var note in notes)
            {
                if (types.Contains(note.GetAnnotationType()))
                {
                    list.Add(note);
                }
            }
            return list;
        }

        public List<SAnnotation> GetNotes()
        {
            // Returns the live list, not a copy. Changes made through it bypass the duplicate
            // check in Add and the native cleanup done by the remove methods.
            return notes;
        }

        public bool RemoveNotesByType(List<int> types)
        {
            var removed = false;
            // Matches are collected first because Remove takes each note out of notes, which would
            // break a foreach over that same list.
            var delNotes = new List<SAnnotation>();
            foreach (var note in notes)
            {
                if (types.Contains(note.GetAnnotationType()))
                {
                    delNotes.Add(note);
                }
            }

            if (delNotes.Count > 0)
            {
                foreach (var note in delNotes)
                {
                    Remove(note);
                }
                removed = true;
            }

            return removed;
        }


        public bool RemoveNoteByGUID(string guid)
        {
            var removed = false;

            // A null guid removes nothing. Every note with an equal GUID is removed, not just the
            // first one.
            if (guid != null)
            {
                var delNotes = new List<SAnnotation>();
                foreach (var note in notes)
                {
                    var gid = note.GetGUID();
                    if (gid != null && gid.Equals(guid))
                    {
                        delNotes.Add(note);
                    }
                }

                if (delNotes.Count > 0)
                {
                    foreach (var note in delNotes)
                    {
                        Remove(note);
                    }
                    removed = true;
                }
            }

            return removed;
        }

        public SAnnotation GetNoteByGUId(string guid)
        {
            SAnnotation note = null;
            // Returns the first note whose GUID equals guid, or null when no note matches.
            foreach (var temp in notes)
            {
               
                    if (temp.GetGUID() == guid)
                    {
                        note = temp; ;
                        break;

                    }
                
            }
            return note;
        }
        
        public SAnnotation GetNoteById(UInt64 id)
        {
            SAnnotation note = null;
            foreach (var temp in notes)
            {

                // Matches on the create ID, not on the native shape ID that GetID returns.
                if (temp.GetCreateID() == id)
                {
                    note = temp; ;
                    break;

                }

            }
            return note;
        }

        public SViewControl GetsView()
        {
            return sviewControl;
        }

        public void SetsView(SViewControl sView)
        {
            // The handler is detached from the old control's undo manager before the swap.
            // Removing it before adding it on the new control keeps a single subscription when the
            // same control is passed again.
            if (sviewControl != null)
            {
                sviewControl.UnDoManager.RestoreEvent -= UndoRestoreEventHandler;
            }
            sviewControl = sView;
            if (sviewControl != null)
            {
                sviewControl.UnDoManager.RestoreEvent -= UndoRestoreEventHandler;
                sviewControl.UnDoManager.RestoreEvent += UndoRestoreEventHandler;
            }
        }

        public void UndoRestoreEventHandler(object sender, RestoreEventArgs e)
        {
        }
    }


 }
