/*
 * Keeps an ordered list of seal models in which each instance appears at most once. Add checks
 * Contains first, and since SealModel_3D does not override Equals, duplicates are judged by
 * reference.
 */
namespace MIROVIA.SView.Base.Extern
{
    using System;
    using System.Collections.Generic;

    public class SSealManager_3D
    {
        private List<SealModel_3D> _firstGeneration = new List<SealModel_3D>();

        public SSealManager_3D()
        {
        }

        public void Add(SealModel_3D data)
        {
            if ((_firstGeneration != null) && (!_firstGeneration.Contains(data)))
            {
                _firstGeneration.Add(data);
            }
        }

        public void Remove(SealModel_3D data)
        {
            if ((_firstGeneration != null) && _firstGeneration.Contains(data))
            {
                _firstGeneration.Remove(data);
            }
        }

        public void Clear()
        {
            _firstGeneration.Clear();
        }

        public List<SealModel_3D> FirstGeneration
        {
            get
            {
                return _firstGeneration;
            }
            // Replacing the list bypasses the duplicate check. Add and Remove skip their work when
            // the list has been set to null.
            set
            {
                _firstGeneration = value;
            }
        }
    }
}
