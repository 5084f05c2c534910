-- Schema of the site's database. The start and the tests make App_Data/zadmin.db from it.
-- Flags are BOOLEAN columns holding 1 or 0; dates are written as 'YYYY-MM-DD HH:MM:SS'.

CREATE TABLE configuration (
   "key" TEXT NOT NULL,
   value TEXT
);

CREATE TABLE pages (
   page_id TEXT PRIMARY KEY,
   title TEXT NOT NULL,
   parent TEXT NOT NULL DEFAULT '',
   enable_click BOOLEAN NOT NULL DEFAULT 1,
   enable_redirect BOOLEAN NOT NULL DEFAULT 0,
   redirect_url TEXT NOT NULL DEFAULT ''
);

CREATE TABLE columns (
   ID INTEGER PRIMARY KEY,
   name TEXT NOT NULL
);

CREATE TABLE articles (
   id INTEGER PRIMARY KEY,
   column_id INTEGER NOT NULL,
   title TEXT NOT NULL,
   heading TEXT NOT NULL DEFAULT '',
   summary TEXT NOT NULL DEFAULT '',
   text TEXT NOT NULL DEFAULT '',
   author TEXT NOT NULL DEFAULT '',
   author_alias TEXT NOT NULL DEFAULT '',
   date DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
   read_count INTEGER NOT NULL DEFAULT 0,
   published BOOLEAN NOT NULL DEFAULT 1
);

CREATE TABLE articles_list (
   id INTEGER PRIMARY KEY,
   name TEXT NOT NULL UNIQUE,
   categories TEXT NOT NULL DEFAULT '-1',
   leading INTEGER NOT NULL DEFAULT 1,
   intro INTEGER NOT NULL DEFAULT 4,
   columns INTEGER NOT NULL DEFAULT 2,
   links INTEGER NOT NULL DEFAULT 5,
   ordering TEXT NOT NULL DEFAULT 'DD',
   spaging BOOLEAN NOT NULL DEFAULT 1,
   stitle BOOLEAN NOT NULL DEFAULT 1,
   sclickable BOOLEAN NOT NULL DEFAULT 1,
   sauthor BOOLEAN NOT NULL DEFAULT 0,
   sdate BOOLEAN NOT NULL DEFAULT 1,
   shits BOOLEAN NOT NULL DEFAULT 0,
   hits_text TEXT NOT NULL DEFAULT '',
   sreadmore BOOLEAN NOT NULL DEFAULT 1,
   readmore_text TEXT NOT NULL DEFAULT '',
   spaging_results BOOLEAN NOT NULL DEFAULT 1
);

CREATE TABLE contacts_lists (
   id INTEGER PRIMARY KEY,
   name TEXT NOT NULL UNIQUE,
   category INTEGER NOT NULL DEFAULT 0,
   sort INTEGER NOT NULL DEFAULT 0,
   sort2 INTEGER NOT NULL DEFAULT 0,
   sort3 INTEGER NOT NULL DEFAULT 0,
   columns INTEGER NOT NULL DEFAULT 1,
   cpp INTEGER NOT NULL DEFAULT 10,
   paging BOOLEAN NOT NULL DEFAULT 0,
   pagingresults BOOLEAN NOT NULL DEFAULT 1,
   detail BOOLEAN NOT NULL DEFAULT 0,
   detailtext TEXT NOT NULL DEFAULT '',
   visibles TEXT NOT NULL DEFAULT 'Alias;',
   nameclick BOOLEAN NOT NULL DEFAULT 1
);

CREATE TABLE contacts_categories (
   id INTEGER PRIMARY KEY,
   name TEXT NOT NULL DEFAULT '',
   email TEXT NOT NULL DEFAULT '',
   address TEXT NOT NULL DEFAULT '',
   city TEXT NOT NULL DEFAULT '',
   state TEXT NOT NULL DEFAULT '',
   postal TEXT NOT NULL DEFAULT '',
   country TEXT NOT NULL DEFAULT '',
   telephone TEXT NOT NULL DEFAULT '',
   fax TEXT NOT NULL DEFAULT '',
   website TEXT NOT NULL DEFAULT '',
   formatemail BOOLEAN NOT NULL DEFAULT 1,
   formatwebsite BOOLEAN NOT NULL DEFAULT 1
);

CREATE TABLE contacts (
   id INTEGER PRIMARY KEY,
   category INTEGER NOT NULL,
   alias TEXT NOT NULL,
   position TEXT NOT NULL DEFAULT '',
   image TEXT NOT NULL DEFAULT '',
   email TEXT NOT NULL DEFAULT '',
   semail BOOLEAN NOT NULL DEFAULT 0,
   address TEXT NOT NULL DEFAULT '',
   city TEXT NOT NULL DEFAULT '',
   state TEXT NOT NULL DEFAULT '',
   postal TEXT NOT NULL DEFAULT '',
   country TEXT NOT NULL DEFAULT '',
   telephone TEXT NOT NULL DEFAULT '',
   fax TEXT NOT NULL DEFAULT '',
   skype TEXT NOT NULL DEFAULT '',
   twitter TEXT NOT NULL DEFAULT '',
   facebook TEXT NOT NULL DEFAULT '',
   linkedin TEXT NOT NULL DEFAULT '',
   website TEXT NOT NULL DEFAULT '',
   sort1 INTEGER NOT NULL DEFAULT 0,
   sort2 INTEGER NOT NULL DEFAULT 0,
   sort3 INTEGER NOT NULL DEFAULT 0,
   date DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE download_paths (
   name TEXT PRIMARY KEY,
   location TEXT NOT NULL,
   extensions TEXT NOT NULL DEFAULT '',
   render_header BOOLEAN NOT NULL DEFAULT 1,
   render_type BOOLEAN NOT NULL DEFAULT 1,
   render_size BOOLEAN NOT NULL DEFAULT 1,
   render_date BOOLEAN NOT NULL DEFAULT 1,
   render_icon BOOLEAN NOT NULL DEFAULT 1
);

CREATE TABLE random_images (
   name TEXT PRIMARY KEY,
   folder TEXT NOT NULL,
   image_types TEXT NOT NULL DEFAULT 'jpg;png;gif',
   link TEXT NOT NULL DEFAULT '',
   max_width INTEGER NOT NULL DEFAULT 0,
   max_height INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE web_links (
   id INTEGER PRIMARY KEY,
   title TEXT NOT NULL,
   url TEXT NOT NULL,
   thumbnail TEXT NOT NULL DEFAULT 'default',
   published BOOLEAN NOT NULL DEFAULT 1,
   clicks INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE xml_content (
   name TEXT PRIMARY KEY,
   xmlFile TEXT NOT NULL DEFAULT '',
   xslFile TEXT NOT NULL,
   xmlUrl TEXT NOT NULL DEFAULT '',
   isXmlUrl BOOLEAN NOT NULL DEFAULT 0
);
